/*
 * Makes the components in this namespace require the Resx language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.Resx;

namespace JetBrains.Rider.Backend.Features.SyntaxHighlighting.Resx
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageResxZone>
  {
  }
}
