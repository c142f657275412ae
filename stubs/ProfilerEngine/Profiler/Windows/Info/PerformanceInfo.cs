// Stand-in for the profiling engine's PerformanceInfo: the settings of a sampling, tracing or
// line-by-line performance session.
using JetBrains.Profiler.Configuration.Info;

namespace JetBrains.Profiler.Windows.Info
{
  public class PerformanceInfo : IInfo
  {
    public MeasureType MeasureType { get; set; }
    public MeterKind MeterKind { get; set; }
    public bool UseStackWalkAsyncOnUnixBeforeNetCore31 { get; set; }
    public bool EnableTpl { get; set; }
    public bool StartImmediately { get; set; }
    public bool EnableJitInlining { get; set; }
    public bool PrecisionMode { get; set; }
  }
}
