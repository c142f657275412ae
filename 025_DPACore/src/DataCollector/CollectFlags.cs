using System;

namespace DPA.Core.DataCollector
{
  /// <summary>The event providers the collector enables for a session.</summary>
  [Flags]
  public enum CollectFlags : long
  {
    None = 0,
    ProcessorEventsProvider = 1 << 0,
    OutputDebugString = 1 << 1,
    KernelSampleProvider = 1 << 2,
    UnBlockSampleProvider = 1 << 3,
    GarbageCollectorSampleProvider = 1 << 4,
    AdoNetSqlProvider = 1 << 5,
    AdoNetRecordProvider = 1 << 6,
    AdoNetConnectionProvider = 1 << 7,
    AspControllerActionProvider = 1 << 8,
    AspHandlerProvider = 1 << 9,
    AspViewComponentProvider = 1 << 10,
    AllocationSampling = 1 << 11
  }

  /// <summary>How the collector gets the events: through ETW, through EventPipe, or both. ETW stands for Etw.</summary>
  public enum CollectorControllerMode
  {
    Full,
    Etw,
    EventPipe,
    ETW = Etw
  }

  /// <summary>The collector mode in force.</summary>
  public interface ICollectorControllerMode
  {
    CollectorControllerMode Mode { get; }
  }

  /// <summary>
  /// The metrics (System.Diagnostics.Metrics) the collector listens to, as the provider's argument
  /// string, with the limits on time series and histograms.
  /// </summary>
  public sealed record MetricsProviderInfo(string MetricsArgs, int MaxTimeSeries, int MaxHistograms);

  /// <summary>An event-counters provider the collector listens to, by its name and event source guid.</summary>
  public sealed record CountersProviderInfo(string Name, System.Guid Guid);
}
