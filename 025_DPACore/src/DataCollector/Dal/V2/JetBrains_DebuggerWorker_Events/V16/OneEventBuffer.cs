/*
 * Holds one decoded debugger-worker event: EventId narrows the inherited SystemData event id to a
 * byte and casts it to the enum, and two fields hold the payloads.
 */
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DebuggerWorker_Events.V16;

namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DebuggerWorker_Events.V16
{
  public class OneEventBuffer : BufferBase
  {
    #region Fields

    #region Properties

    public EventId EventId => (EventId) (byte) SystemData.EventId;
    #endregion

    public DebuggerBreakId1 DebuggerBreakId1;
    public DebuggerContinueId2 DebuggerContinueId2;
    #endregion
  }
}
