/*
 * Decodes one debugger-worker event from the stream reader into the shared buffer. The system
 * header is read first, and the event id then selects which fixed-layout payload struct is read
 * next. Only the buffer field for that payload is overwritten, so fields set by earlier events
 * keep their old contents. Any id other than a stack walk, 1 or 2 throws
 * ArgumentOutOfRangeException.
 */
using System;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DebuggerWorker_Events.V16;
namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DebuggerWorker_Events.V16
{
  public class Parser : IParser<OneEventBuffer>
  {
    public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
    {
      // The header is read before the switch so that the reader sits at the start of the payload
      // when the matching struct is read.
      buffer.SystemData = contentReader.ReadUnaligned<SystemData>();

      switch (buffer.EventId)
      {
      case EventId.StackWalk:
        buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
        return;
      case (EventId) 1:
        buffer.DebuggerBreakId1 = contentReader.ReadUnaligned<DebuggerBreakId1>();
        return;
      case (EventId) 2:
        buffer.DebuggerContinueId2 = contentReader.ReadUnaligned<DebuggerContinueId2>();
        return;
      default:
        throw new ArgumentOutOfRangeException();
    }
    }
  }
} // namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DebuggerWorker_Events.V16
