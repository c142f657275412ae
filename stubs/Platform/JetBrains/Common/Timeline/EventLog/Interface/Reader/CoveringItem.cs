// Stand-in for the profiling engine's item of an event log's tree that covers a range: either a raw
// event or an aggregated chunk with its statistics.
using JetBrains.Common.Timeline.EventLog.Interface.StatisticsCalculator;
using JetBrains.Common.Util.Transforms;

namespace JetBrains.Common.Timeline.EventLog.Interface.Reader
{
  public readonly struct CoveringItem
  {
    private readonly EventInfo myEvent;
    private readonly StatisticsValues myChunkInfo;

    public CoveringItem(EventInfo eventInfo)
    {
      myEvent = eventInfo;
      myChunkInfo = null;
      Range = eventInfo.Range;
      IsEvent = true;
    }

    public CoveringItem(ModelRange range, StatisticsValues chunkInfo)
    {
      myEvent = default;
      myChunkInfo = chunkInfo;
      Range = range;
      IsEvent = false;
    }

    public ModelRange Range { get; }
    public bool IsEvent { get; }
    public EventInfo AsEvent() => myEvent;
    public StatisticsValues AsChunkInfo() => myChunkInfo;
  }
}
