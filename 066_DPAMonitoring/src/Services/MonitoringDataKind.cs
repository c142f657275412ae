/*
 * Lists the categories of monitored data an issue can have, covering memory, CPU, GC, UI,
 * hotspots, exceptions, SQL and ASP.
 */
namespace DPA.Monitoring.Services
{
  public enum MonitoringDataKind
  {
    ManagedMemoryUsage,
    TotalMemoryUsage,
    CpuUsage,
    Gc,
    GcPressure,
    UiFreeze,
    Hotspot,
    Exception,
    SqlCommandDuration,
    SqlCommandCount,
    SqlRecordCount,
    SqlConnectionCount,
    AspControllerActionDuration,
    AspHandlerDuration,
    AspViewComponentDuration
  }
}
