/*
 * Makes the components in this namespace require the IL language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.IL;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.IL
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageIlZone>
  {
  }
}
