/*
 * Exposes a memory-mapped section as indexable 32-bit integers; StreamChunkedRingBufferSection
 * uses one to find the block that follows each block.
 */
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Util.MemoryMappedStorage;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;

public class Int32Section : IndexableStreamingSection<int>
{
  public Int32Section(Lifetime lifetime, [NotNull] IReadonlyMemoryMappedSection section) : base(lifetime, section)
  {
  }

  protected override int ReadElement(IBlittableContentReader reader)
  {
    return reader.ReadInt32();
  }
}
