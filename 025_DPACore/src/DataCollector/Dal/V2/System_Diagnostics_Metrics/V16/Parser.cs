using System;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.System_Diagnostics_Metrics.V16;

namespace DPA.Core.DataCollector.Dal.V2.System_Diagnostics_Metrics.V16
{
	/// <summary>
	/// Decodes one System.Diagnostics.Metrics event from the stream into the matching field of the
	/// buffer; fields of other event kinds keep whatever they held before.
	/// </summary>
	public class Parser : IParser<OneEventBuffer>
	{
		public void ProcessEvent(IStreamContentReader contentReader, OneEventBuffer buffer)
		{
			// The header must be read first, because the buffer's EventId is taken from it and
			// picks the payload layout below.
			buffer.SystemData = contentReader.ReadUnaligned<SystemData>();
			switch (buffer.EventId)
			{
				case EventId.StackWalk:
					buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
					break;
				case EventId.UpDownCounterRateValuePublished:
				{
					// The payload is six null-terminated UTF-16 strings in a fixed order; num is
					// the whole payload size in bytes and offset counts the bytes already used, so
					// each read is limited to what is left.
					int num = contentReader.ReadSize();
					int offset = 0;
					string text = contentReader.ReadUnicodeStringUntilNullOrEnd(num - offset);
					// Each UTF-16 character takes two bytes, plus two for the terminator: a
					// 5-character session id advances offset by 12.
					offset += (text.Length + 1) * 2;
					string text2 = contentReader.ReadUnicodeStringUntilNullOrEnd(num - offset);
					offset += (text2.Length + 1) * 2;
					string text3 = contentReader.ReadUnicodeStringUntilNullOrEnd(num - offset);
					offset += (text3.Length + 1) * 2;
					string text4 = contentReader.ReadUnicodeStringUntilNullOrEnd(num - offset);
					offset += (text4.Length + 1) * 2;
					string text5 = contentReader.ReadUnicodeStringUntilNullOrEnd(num - offset);
					offset += (text5.Length + 1) * 2;
					string text6 = contentReader.ReadUnicodeStringUntilNullOrEnd(num - offset);
					// This last advance is not used afterwards; it keeps the pattern the same for
					// every field.
					offset += (text6.Length + 1) * 2;
					buffer.UpDownCounterRateValuePublishedId4V1 = new UpDownCounterRateValuePublishedId4V1
					{
						sessionId = text,
						meterName = text2,
						instrumentName = text3,
						unit = text4,
						tags = text5,
						value = text6
					};
					break;
				}
				// Same six-string layout as the up-down counter event; only the last field is
				// called rate here.
				case EventId.CounterRateValuePublished:
				{
					int num2 = contentReader.ReadSize();
					int offset2 = 0;
					string text7 = contentReader.ReadUnicodeStringUntilNullOrEnd(num2 - offset2);
					offset2 += (text7.Length + 1) * 2;
					string text8 = contentReader.ReadUnicodeStringUntilNullOrEnd(num2 - offset2);
					offset2 += (text8.Length + 1) * 2;
					string text9 = contentReader.ReadUnicodeStringUntilNullOrEnd(num2 - offset2);
					offset2 += (text9.Length + 1) * 2;
					string text10 = contentReader.ReadUnicodeStringUntilNullOrEnd(num2 - offset2);
					offset2 += (text10.Length + 1) * 2;
					string text11 = contentReader.ReadUnicodeStringUntilNullOrEnd(num2 - offset2);
					offset2 += (text11.Length + 1) * 2;
					string text12 = contentReader.ReadUnicodeStringUntilNullOrEnd(num2 - offset2);
					offset2 += (text12.Length + 1) * 2;
					buffer.CounterRateValuePublishedId1 = new CounterRateValuePublishedId1
					{
						sessionId = text7,
						meterName = text8,
						instrumentName = text9,
						unit = text10,
						tags = text11,
						rate = text12
					};
					break;
				}
				// Same six-string layout; the last string holds the gauge's last value as text.
				case EventId.GaugeValuePublished:
				{
					int num3 = contentReader.ReadSize();
					int offset3 = 0;
					string text13 = contentReader.ReadUnicodeStringUntilNullOrEnd(num3 - offset3);
					offset3 += (text13.Length + 1) * 2;
					string text14 = contentReader.ReadUnicodeStringUntilNullOrEnd(num3 - offset3);
					offset3 += (text14.Length + 1) * 2;
					string text15 = contentReader.ReadUnicodeStringUntilNullOrEnd(num3 - offset3);
					offset3 += (text15.Length + 1) * 2;
					string text16 = contentReader.ReadUnicodeStringUntilNullOrEnd(num3 - offset3);
					offset3 += (text16.Length + 1) * 2;
					string text17 = contentReader.ReadUnicodeStringUntilNullOrEnd(num3 - offset3);
					offset3 += (text17.Length + 1) * 2;
					string text18 = contentReader.ReadUnicodeStringUntilNullOrEnd(num3 - offset3);
					offset3 += (text18.Length + 1) * 2;
					buffer.GaugeValuePublishedId2 = new GaugeValuePublishedId2
					{
						sessionId = text13,
						meterName = text14,
						instrumentName = text15,
						unit = text16,
						tags = text17,
						lastValue = text18
					};
					break;
				}
				// Same six-string layout; the quantiles arrive as one string and are not split
				// here.
				case EventId.HistogramValuePublished:
				{
					int num4 = contentReader.ReadSize();
					int offset4 = 0;
					string text19 = contentReader.ReadUnicodeStringUntilNullOrEnd(num4 - offset4);
					offset4 += (text19.Length + 1) * 2;
					string text20 = contentReader.ReadUnicodeStringUntilNullOrEnd(num4 - offset4);
					offset4 += (text20.Length + 1) * 2;
					string text21 = contentReader.ReadUnicodeStringUntilNullOrEnd(num4 - offset4);
					offset4 += (text21.Length + 1) * 2;
					string text22 = contentReader.ReadUnicodeStringUntilNullOrEnd(num4 - offset4);
					offset4 += (text22.Length + 1) * 2;
					string text23 = contentReader.ReadUnicodeStringUntilNullOrEnd(num4 - offset4);
					offset4 += (text23.Length + 1) * 2;
					string text24 = contentReader.ReadUnicodeStringUntilNullOrEnd(num4 - offset4);
					offset4 += (text24.Length + 1) * 2;
					buffer.HistogramValuePublishedId3 = new HistogramValuePublishedId3
					{
						sessionId = text19,
						meterName = text20,
						instrumentName = text21,
						unit = text22,
						tags = text23,
						quantiles = text24
					};
					break;
				}
				default:
					// Any event id without a case stops decoding, so a new event kind needs a case
					// here before it can be read.
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
