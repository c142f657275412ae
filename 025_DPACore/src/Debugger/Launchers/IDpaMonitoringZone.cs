using JetBrains.Application.BuildScript.Application.Zones;

namespace DPA.Core.Debugger.Launchers
{
  /// <summary>The zone of the monitoring: its components load only when it is running.</summary>
  [ZoneDefinition]
  public interface IDpaMonitoringZone : IZone
  {
  }
}
