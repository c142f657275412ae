// Stand-in for the profiling engine's MeasureType: how a performance session measures.
namespace JetBrains.Profiler.Windows.Info
{
  public enum MeasureType
  {
    Sampling,
    Tracing,
    LineByLine,
    Time,
    Ticks,
    Cycles
  }
}
