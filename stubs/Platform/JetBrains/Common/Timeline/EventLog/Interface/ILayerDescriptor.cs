// Stand-in for the profiling engine's description of an event log layer: the statistics it keeps
// (null when it keeps none).
using System.Collections.Generic;
using JetBrains.Common.Timeline.EventLog.Interface.Statistics;

namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public interface ILayerDescriptor
  {
    IReadOnlyList<IStatisticsDescriptor> Statistics { get; }
  }
}
