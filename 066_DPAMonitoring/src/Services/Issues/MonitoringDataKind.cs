namespace DPA.Monitoring.Services.Issues
{
  /// <summary>
  /// The kinds of monitored data; each value, issue or event on the timeline records one of these.
  /// The issue kinds form groups, each hidden or shown by one setting.
  /// </summary>
  [System.Flags]
  public enum MonitoringDataKind
  {
    None = 0,
    ManagedMemoryUsage = 1 << 0,
    TotalMemoryUsage = 1 << 1,
    CpuUsage = 1 << 2,
    Gc = 1 << 3,
    GcPressure = 1 << 4,
    UiFreeze = 1 << 5,
    Hotspot = 1 << 6,
    Exception = 1 << 7,
    SqlCommandDuration = 1 << 8,
    SqlCommandCount = 1 << 9,
    SqlRecordCount = 1 << 10,
    SqlConnectionCount = 1 << 11,
    AspControllerActionDuration = 1 << 12,
    AspHandlerDuration = 1 << 13,
    AspViewComponentDuration = 1 << 14,
    GcIssueGroup = Gc | GcPressure,
    SqlIssueGroup = SqlCommandDuration | SqlCommandCount | SqlRecordCount | SqlConnectionCount,
    AspIssueGroup = AspControllerActionDuration | AspHandlerDuration | AspViewComponentDuration
  }
}
