/*
 * Decodes one System.Diagnostics.Metrics event from a stream into a reusable OneEventBuffer. After
 * the SystemData header picks the case, stack walks are copied with one unaligned read. Each of
 * the four published-value events reads six UTF-16 strings in order, and only the name of the
 * sixth differs between events. The four string cases repeat the same reading code, so a layout
 * change has to be made in each of them. Other fields of the buffer keep whatever they held
 * before.
 */
using System;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.System_Diagnostics_Metrics.V16;

namespace DPA.Core.DataCollector.Dal.V2.System_Diagnostics_Metrics.V16
{
	/// <summary>
	/// Implements IParser for this provider's OneEventBuffer and keeps no state of its own between
	/// calls.
	/// </summary>
	public class Parser : IParser<OneEventBuffer>
	{
		public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
		{
			// The header must be read first because buffer.EventId is derived from it; otherwise
			// the switch would act on the previous event's id.
			buffer.SystemData = contentReader.ReadUnaligned<SystemData>();
			switch (buffer.EventId)
			{
				// Stack-walk records go to the inherited StackWalk field.
				case EventId.StackWalk:
					buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
					break;
				case EventId.UpDownCounterRateValuePublished:
				{
					// The payload is six null-terminated UTF-16 strings in a fixed order; payloadSize
					// is the whole payload size in bytes and offset counts the bytes already used, so
					// each read is limited to what is left.
					int payloadSize = contentReader.ReadSize();
					int offset = 0;
					string sessionId = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					// (length + 1) * 2 counts the characters plus the terminator at two bytes
					// each. A sessionId of "s1" adds 6, and an empty one still adds 2.
					offset += (sessionId.Length + 1) * 2;
					string meterName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (meterName.Length + 1) * 2;
					string instrumentName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (instrumentName.Length + 1) * 2;
					// After three strings of 6, 14 and 10 bytes, offset is 30, so with payloadSize
					// 40 the unit string is limited to 10 bytes.
					string unit = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (unit.Length + 1) * 2;
					string tags = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (tags.Length + 1) * 2;
					string value = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (value.Length + 1) * 2;
					buffer.UpDownCounterRateValuePublishedId4V1 = new UpDownCounterRateValuePublishedId4V1
					{
						sessionId = sessionId,
						meterName = meterName,
						instrumentName = instrumentName,
						unit = unit,
						tags = tags,
						value = value
					};
					break;
				}
				// This uses the same six-string layout, with the sixth string stored as rate.
				case EventId.CounterRateValuePublished:
				{
					int payloadSize = contentReader.ReadSize();
					int offset = 0;
					string sessionId = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (sessionId.Length + 1) * 2;
					string meterName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (meterName.Length + 1) * 2;
					string instrumentName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (instrumentName.Length + 1) * 2;
					string unit = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (unit.Length + 1) * 2;
					string tags = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (tags.Length + 1) * 2;
					string rate = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (rate.Length + 1) * 2;
					buffer.CounterRateValuePublishedId1 = new CounterRateValuePublishedId1
					{
						sessionId = sessionId,
						meterName = meterName,
						instrumentName = instrumentName,
						unit = unit,
						tags = tags,
						rate = rate
					};
					break;
				}
				// This uses the same layout, with the sixth string stored as lastValue.
				case EventId.GaugeValuePublished:
				{
					int payloadSize = contentReader.ReadSize();
					int offset = 0;
					string sessionId = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (sessionId.Length + 1) * 2;
					string meterName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (meterName.Length + 1) * 2;
					string instrumentName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (instrumentName.Length + 1) * 2;
					string unit = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (unit.Length + 1) * 2;
					string tags = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (tags.Length + 1) * 2;
					string lastValue = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (lastValue.Length + 1) * 2;
					buffer.GaugeValuePublishedId2 = new GaugeValuePublishedId2
					{
						sessionId = sessionId,
						meterName = meterName,
						instrumentName = instrumentName,
						unit = unit,
						tags = tags,
						lastValue = lastValue
					};
					break;
				}
				// This uses the same layout, with the sixth string stored as quantiles and kept as
				// one undivided string.
				case EventId.HistogramValuePublished:
				{
					int payloadSize = contentReader.ReadSize();
					int offset = 0;
					string sessionId = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (sessionId.Length + 1) * 2;
					string meterName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (meterName.Length + 1) * 2;
					string instrumentName = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (instrumentName.Length + 1) * 2;
					string unit = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (unit.Length + 1) * 2;
					string tags = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (tags.Length + 1) * 2;
					string quantiles = contentReader.ReadUnicodeStringUntilNullOrEnd(payloadSize - offset);
					offset += (quantiles.Length + 1) * 2;
					buffer.HistogramValuePublishedId3 = new HistogramValuePublishedId3
					{
						sessionId = sessionId,
						meterName = meterName,
						instrumentName = instrumentName,
						unit = unit,
						tags = tags,
						quantiles = quantiles
					};
					break;
				}
				default:
					// Ids outside these five cases throw, after SystemData has already been
					// overwritten and with no event field set.
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
