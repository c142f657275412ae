// Stand-in for the profiling engine's reader of one event log (a thread's layer): its tree of
// events and chunks, its layer's description and its whole-log statistics.
using JetBrains.Common.Timeline.EventLog.Interface.StatisticsCalculator;

namespace JetBrains.Common.Timeline.EventLog.Interface.Reader
{
  public interface ILogReader
  {
    ITreeExplorer TreeExplorer { get; }
    ILayerDescriptor LayerDescriptor { get; }
    StatisticsValues RootStatistics { get; }
  }
}
