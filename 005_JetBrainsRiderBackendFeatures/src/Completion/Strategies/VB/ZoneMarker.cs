/*
 * Ties the components in this namespace to the VB language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.VB;

namespace JetBrains.Rider.Backend.Features.Completion.Strategies.VB
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageVBZone>
  {
  }
}
