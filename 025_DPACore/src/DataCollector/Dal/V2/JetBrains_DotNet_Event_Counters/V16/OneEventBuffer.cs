/*
 * Holds the most recently decoded event-counter event: an id taken from the header, plus one field
 * per counter payload type, which the parser overwrites.
 */
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.
  JetBrains_DotNet_Event_Counters.V16;
namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DotNet_Event_Counters.V16
{
  public class OneEventBuffer : BufferBase
  {
    /// <summary>
    /// Only the low byte of the header's event id is kept, and it is then cast to the enum.
    /// </summary>
    public EventId EventId => (EventId) (byte) SystemData.EventId;

    public SumCounterId1 SumCounterId1;
    public MeanCounterId2 MeanCounterId2;
  }
} // namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DotNet_Event_Counters.V16
