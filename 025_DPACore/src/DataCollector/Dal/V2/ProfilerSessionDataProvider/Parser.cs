/*
 * Decodes one profiler-session event from a stream into a reusable OneEventBuffer. ProcessEvent
 * first reads the SystemData header, whose id picks the case. Fixed-size events are copied with
 * one unaligned read. Events that carry strings read the payload size, then read their fields one
 * by one in payload order and build a new object. Because the reader advances with each call,
 * reordering any read shifts every later field. Fields of other events in the buffer are left as
 * they were.
 */
using System;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.ProfilerSessionDataProvider;

namespace DPA.Core.DataCollector.Dal.V2.ProfilerSessionDataProvider
{
	public class Parser : IParser<OneEventBuffer>
	{
		/// <summary>
		/// Reads one event from contentReader. On an unknown id it throws after SystemData has
		/// already been replaced.
		/// </summary>
		public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
		{
			buffer.SystemData = contentReader.ReadUnaligned<SystemData>();
			switch (buffer.EventId)
			{
				// Stack-walk records share the buffer's inherited StackWalk field rather than a
				// provider-specific one.
				case EventId.StackWalk:
					buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
					break;
				case EventId.SessionStart:
					buffer.SessionStartId1 = contentReader.ReadUnaligned<SessionStartId1>();
					break;
				// The V1 start layout goes to its own field, so a V1 event leaves SessionStartId1
				// untouched.
				case EventId.SessionStart_5V1:
					buffer.SessionStartId11V1 = contentReader.ReadUnaligned<SessionStartId11V1>();
					break;
				case EventId.SessionInterrupted:
				{
					// The process-name limit subtracts the session name, its one-byte terminator
					// and the four-byte process id, so "abc" leaves payloadSize - 8 bytes.
					int payloadSize = contentReader.ReadSize();
					string sessionName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize);
					uint processId = contentReader.ReadUnaligned<uint>();
					string processName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - (sessionName.Length + 1) - 4);
					buffer.SessionInterruptedId2 = new SessionInterruptedId2
					{
						SessionName = sessionName,
						ProcessId = processId,
						ProcessName = processName
					};
					break;
				}
				case EventId.SessionInterrupted_6V1:
				{
					int payloadSize = contentReader.ReadSize();
					string sessionName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize);
					uint processId = contentReader.ReadUnaligned<uint>();
					string processName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - (sessionName.Length + 1) - 4);
					// The V1 layout adds a four-byte reason after the process name. The name limit
					// still uses payloadSize - (name + 1) - 4, as in the unversioned case.
					uint interruptReason = contentReader.ReadUnaligned<uint>();
					buffer.SessionInterruptedId13V1 = new SessionInterruptedId13V1
					{
						SessionName = sessionName,
						ProcessId = processId,
						ProcessName = processName,
						InterruptReason = interruptReason
					};
					break;
				}
				case EventId.SessionStop:
					buffer.SessionStopId3 = contentReader.ReadUnaligned<SessionStopId3>();
					break;
				case EventId.SessionStop_6V1:
					buffer.SessionStopId12V1 = contentReader.ReadUnaligned<SessionStopId12V1>();
					break;
				case EventId.MainThread:
					buffer.MainThreadId4 = contentReader.ReadUnaligned<MainThreadId4>();
					break;
				case EventId.ThreadName:
				{
					int payloadSize = contentReader.ReadSize();
					// Thread names are UTF-16, unlike the ANSI strings elsewhere in this provider,
					// and take the whole payload as their limit.
					string name = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize);
					buffer.ThreadNameId5 = new ThreadNameId5
					{
						Name = name
					};
					break;
				}
				case EventId.ThreadRoot:
					buffer.ThreadRootId6 = contentReader.ReadUnaligned<ThreadRootId6>();
					break;
				case EventId.LogReport:
				{
					int payloadSize = contentReader.ReadSize();
					// The one-byte severity comes before the message, which is why the message
					// limit is payloadSize - 1.
					LogSeverity severity = (LogSeverity)contentReader.ReadUnaligned<byte>();
					string message = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - 1);
					buffer.LogReportId7 = new LogReportId7
					{
						Severity = severity,
						Message = message
					};
					break;
				}
				case EventId.LogReport_6V1:
				{
					int payloadSize = contentReader.ReadSize();
					LogSeverity severity = (LogSeverity)contentReader.ReadUnaligned<byte>();
					string message = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - 1);
					// The V1 layout appends a four-byte error code, read right after the message.
					uint errorCode = contentReader.ReadUnaligned<uint>();
					buffer.LogReportId14V1 = new LogReportId14V1
					{
						Severity = severity,
						Message = message,
						ErrorCode = errorCode
					};
					break;
				}
				case EventId.LostEventsBegin:
				{
					int payloadSize = contentReader.ReadSize();
					// The eight-byte counter comes first; the session name is then limited to
					// payloadSize - 8 bytes, and the eight-byte tick follows it.
					ulong number = contentReader.ReadUnaligned<ulong>();
					string sessionName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - 8);
					ulong tick = contentReader.ReadUnaligned<ulong>();
					buffer.LostEventsBeginId8 = new LostEventsBeginId8
					{
						Number = number,
						SessionName = sessionName,
						Tick = tick
					};
					break;
				}
				case EventId.LostEventsEnd:
				{
					int payloadSize = contentReader.ReadSize();
					// This has the same layout as LostEventsBegin but is stored in its own field.
					ulong number = contentReader.ReadUnaligned<ulong>();
					string sessionName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - 8);
					ulong tick = contentReader.ReadUnaligned<ulong>();
					buffer.LostEventsEndId9 = new LostEventsEndId9
					{
						Number = number,
						SessionName = sessionName,
						Tick = tick
					};
					break;
				}
				case EventId.ProviderInUse:
				{
					int payloadSize = contentReader.ReadSize();
					// offset counts the payload bytes already consumed, so each string is limited
					// to what remains. With provider name "ab", offset is 3 after the name and 7
					// after the process id, so the session name may use payloadSize - 7 bytes.
					int offset = 0;
					string providerName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - offset);
					offset += providerName.Length + 1;
					uint processId = contentReader.ReadUnaligned<uint>();
					offset += 4;
					string sessionName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - offset);
					offset += sessionName.Length + 1;
					string processName = contentReader.ReadAnsiStringUntilNullOrEnd(payloadSize - offset);
					offset += processName.Length + 1;
					buffer.ProviderInUseId10 = new ProviderInUseId10
					{
						ProviderName = providerName,
						ProcessId = processId,
						SessionName = sessionName,
						ProcessName = processName
					};
					break;
				}
				default:
					// Any other id throws, leaving the new SystemData in the buffer without
					// setting any event field.
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
