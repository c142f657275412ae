/*
 * Decodes debugger events from a memory-mapped streaming section. ReadElement reads each record as
 * an unsigned 64-bit timestamp followed by a one-byte type.
 */
using DPA.Core.DataCollector.Dal;
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;

public class DebuggerSection : EnumerableStreamingSection<Event>
{
  public DebuggerSection(Lifetime lifetime, [NotNull] IReadonlyMemoryMappedSection section) : base(lifetime, section)
  {
  }

  protected override Event ReadElement(IStreamContentReader reader)
  {
    var timestamp = reader.ReadUInt64();
    var type = reader.ReadByte();
    return new Event(timestamp, type);
  }
}
