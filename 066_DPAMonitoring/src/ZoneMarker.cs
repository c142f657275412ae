/*
 * Marks this assembly's zone as requiring the DPA monitoring zone.
 */
using DPA.Core.Debugger.Launchers;
using JetBrains.Application.BuildScript.Application.Zones;

namespace DPA.Monitoring
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDpaMonitoringZone>
  {
  }
}
