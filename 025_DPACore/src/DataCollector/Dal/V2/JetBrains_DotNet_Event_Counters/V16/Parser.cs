/*
 * Decodes one event-counter record into the shared buffer. After the system header, the header's
 * event id selects the payload. Stack walks are read as a fixed struct, while ids 1 and 2 are
 * variable-length records made of four null-terminated UTF-16 strings followed by two doubles. The
 * struct that is built replaces the matching buffer field, and any other id throws
 * ArgumentOutOfRangeException.
 */
using System;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Timeline.EventLog.Converter.Events;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.JetBrains_DotNet_Event_Counters.V16;
namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DotNet_Event_Counters.V16
{
  public class Parser : IParser<OneEventBuffer>
  {
    public void ProcessEvent(
      IStreamContentReader contentReader,
      OneEventBuffer buffer)
    {
      buffer.SystemData = contentReader.ReadUnaligned<SystemData>();

      switch (buffer.EventId)
      {
      case EventId.StackWalk:
        buffer.StackWalk = contentReader.ReadUnaligned<StackWalk>();
        return;
      case (EventId) 1:
      {
        // totalSize caps every string read, and currentOffset counts the bytes already consumed,
        // so each later string may use only the remaining part of the payload.
        int totalSize = contentReader.ReadSize();
        int currentOffset = 0;

        string providerName = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        // Each UTF-16 character takes two bytes, and the terminator takes two more, so a
        // 5-character provider name advances the offset by 12.
        currentOffset += (providerName.Length + 1) * 2;

        string name = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (name.Length + 1) * 2;

        string displayName = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (displayName.Length + 1) * 2;

        string displayUnits = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (displayUnits.Length + 1) * 2;

        // The double is read unaligned because the strings before it can leave the position at an
        // offset that is not a multiple of eight.
        double increment = contentReader.ReadUnaligned<double>();
        currentOffset += 8;

        double intervalSec = contentReader.ReadUnaligned<double>();
        currentOffset += 8;

        buffer.SumCounterId1 = new SumCounterId1
        {
          ProviderName = providerName,
          Name = name,
          DisplayName = displayName,
          DisplayUnits = displayUnits,
          Increment = increment,
          IntervalSec = intervalSec,
        };
        return;
      }
      case (EventId) 2:
      {
        // This payload has the same layout as id 1, and the same offset bookkeeping applies,
        // except that the first double is a mean instead of an increment.
        int totalSize = contentReader.ReadSize();
        int currentOffset = 0;

        string providerName = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (providerName.Length + 1) * 2;

        string name = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (name.Length + 1) * 2;

        string displayName = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (displayName.Length + 1) * 2;

        string displayUnits = contentReader.ReadUnicodeStringUntilNullOrEnd(totalSize - currentOffset);
        currentOffset += (displayUnits.Length + 1) * 2;

        double mean = contentReader.ReadUnaligned<double>();
        currentOffset += 8;

        double intervalSec = contentReader.ReadUnaligned<double>();
        currentOffset += 8;

        buffer.MeanCounterId2 = new MeanCounterId2
        {
          ProviderName = providerName,
          Name = name,
          DisplayName = displayName,
          DisplayUnits = displayUnits,
          Mean = mean,
          IntervalSec = intervalSec,
        };
        return;
      }
      default:
        // Any id outside the three known cases is rejected here, and no field of the buffer except
        // the header is changed.
        throw new ArgumentOutOfRangeException();
    }
    }
  }
} // namespace DPA.Core.DataCollector.Dal.V2.JetBrains_DotNet_Event_Counters.V16
