namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
  /// <summary>
  /// The keyword of the runtime's GC events and the ids of those events; the values are the
  /// runtime's (see EventConstants).
  /// </summary>
  public enum GCEvents : long
  {
    GC = EventConstants.GCKeyword,
    GCStart = EventConstants.GCStartEventId,
    GCEnd = EventConstants.GCEndEventId,
    GCHeapStats = EventConstants.GCHeapStatsEventId
  }
}
