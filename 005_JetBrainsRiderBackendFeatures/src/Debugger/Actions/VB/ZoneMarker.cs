/*
 * Declares that the debugger actions in this namespace require the VB language zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.VB;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions.VB
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<ILanguageVBZone>
  {
  }
}
