// Stand-in for the profiling engine's MeterKind: what a performance session counts time in.
namespace JetBrains.Profiler.Windows.Info
{
  public enum MeterKind
  {
    Ticks,
    CpuTimeWithSleeping,
    CallstackDepth,
    UserDefined,
    UnixMono,
    None,
    Sampling,
    Tracing,
    Precision,
    Instrumenting
  }
}
