// Stand-in for the profiling engine's explorer of an event log's tree: its events of one type in a
// range, and the events and aggregated chunks that cover a range.
using System.Collections.Generic;
using JetBrains.Common.Util.Transforms;

namespace JetBrains.Common.Timeline.EventLog.Interface.Reader
{
  public interface ITreeExplorer
  {
    ModelRange Range { get; }
    IEnumerable<EventInfo> GetEventsOfType(ModelRange range, int eventType);
    IEnumerable<CoveringItem> GetCoveringChunks(ModelRange range);
  }
}
