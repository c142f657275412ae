/*
 * Defines the fixed set of timeline event kinds, each created with a numeric id and a boolean
 * flag, and maps issue-side MonitoringDataKind values onto the matching kinds.
 */
using DPA.Monitoring.Services.Issues;
using JetBrains.Common.Timeline.Framework.Interface.EventJournal;

namespace DPA.Monitoring.DataTypes
{
  public static class EventKinds
  {
    /// <summary>
    /// Ids run from 1 to 14 without gaps or repeats. The second argument is true only for
    /// TotalMemoryUsage, CpuUsage and ManagedMemoryUsage.
    /// </summary>
    public static readonly EventKind TotalMemoryUsage = EventKind.Create(1, true);
    public static readonly EventKind CpuUsage = EventKind.Create(2, true);
    public static readonly EventKind Gc = EventKind.Create(3, false);
    public static readonly EventKind GcPressure = EventKind.Create(4, false);
    public static readonly EventKind UiFreeze = EventKind.Create(5, false);
    public static readonly EventKind Hotspot = EventKind.Create(6, false);
    public static readonly EventKind SqlCommandDuration = EventKind.Create(7, false);
    public static readonly EventKind SqlCommandCount = EventKind.Create(8, false);
    public static readonly EventKind SqlRecordCount = EventKind.Create(9, false);
    public static readonly EventKind SqlConnectionCount = EventKind.Create(10, false);
    public static readonly EventKind AspControllerActionDuration = EventKind.Create(11, false);
    public static readonly EventKind AspHandlerDuration = EventKind.Create(12, false);
    public static readonly EventKind AspViewComponentDuration = EventKind.Create(13, false);
    public static readonly EventKind ManagedMemoryUsage = EventKind.Create(14, true);

    /// <summary>
    /// Returns the kind of the same name for each of the ten listed values. Gc, TotalMemoryUsage,
    /// CpuUsage and ManagedMemoryUsage are never produced by this mapping.
    /// </summary>
    public static EventKind FromMonitoringDataKind(MonitoringDataKind kind)
    {
      switch (kind)
      {
        case MonitoringDataKind.GcPressure:
          return GcPressure;
        case MonitoringDataKind.UiFreeze:
          return UiFreeze;
        case MonitoringDataKind.Hotspot:
          return Hotspot;
        case MonitoringDataKind.SqlCommandDuration:
          return SqlCommandDuration;
        case MonitoringDataKind.SqlCommandCount:
          return SqlCommandCount;
        case MonitoringDataKind.SqlRecordCount:
          return SqlRecordCount;
        case MonitoringDataKind.SqlConnectionCount:
          return SqlConnectionCount;
        case MonitoringDataKind.AspControllerActionDuration:
          return AspControllerActionDuration;
        case MonitoringDataKind.AspHandlerDuration:
          return AspHandlerDuration;
        case MonitoringDataKind.AspViewComponentDuration:
          return AspViewComponentDuration;
      }

      // Any value without a case above ends here, so a new MonitoringDataKind member needs its own
      // case or this method throws NotSupportedException for it.
      throw new System.NotSupportedException();
    }
  }
}
