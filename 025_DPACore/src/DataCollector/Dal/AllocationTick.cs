/*
 * Decodes allocation events from a chunked ring-buffer stream into immutable AllocationTick values
 * and pairs each with its call stack in CompoundAllocationTick. The reading constructor pulls
 * fields in a fixed wire order and reuses the caller's byte and char buffers for string decoding.
 * The second constructor builds a tick directly from known values.
 */
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.Dal
{
  using System.Collections.Concurrent;
  using ChunkedRingBufferStreamingSection;
  using Processing;
  using ProcessTree;

  public readonly struct AllocationTick
  {
    public AllocationTick(
        StreamChunkedRingBufferSection reader,
        ref byte[] bytesCache,
        ref char[] charsCache)
    {
      // The first 32-bit value in the record is consumed and discarded so that the following reads
      // line up with the allocation kind.
      reader.ReadUInt32();

      AllocationKind = reader.ReadUInt32();
      AllocationAmount = (long) reader.ReadUInt64();
      TypeID = reader.ReadUInt64();
      // The caches are passed by ref so the reader can reuse or replace them across ticks instead
      // of allocating new buffers per string.
      TypeName = reader.ReadUtf16String(ref bytesCache, ref charsCache);
      HeapIndex = reader.ReadUInt32();
      Address = reader.ReadUInt64();
    }

    public AllocationTick(ushort clrInstanceId, long allocationAmount, uint allocationKind, ulong typeId, string typeName)
    {
      ClrInstanceId = clrInstanceId;
      AllocationAmount = allocationAmount;
      AllocationKind = allocationKind;
      TypeID = typeId;
      TypeName = typeName;
      // Heap index and address are not known on this path and are set to zero.
      HeapIndex = 0;
      Address = 0;
    }

    /// <summary>The runtime instance of the process that allocated.</summary>
    public ushort ClrInstanceId { get; }

    public long AllocationAmount { get; }

    public uint AllocationKind { get; }

    public ulong TypeID { get; }

    public string TypeName { get; }

    public long HeapIndex { get; }

    public ulong Address { get; }

    /// <summary>
    /// Kind values that AllocationKind is compared against: 0 for the small object heap, 1 for the
    /// large object heap.
    /// </summary>
    public static uint SohAllocationKind = 0;
    public static uint LohAllocationKind = 1;
  }

  public class CompoundAllocationTick
  {
    public CompoundAllocationTick(CallStack callStack, AllocationTick allocationTick)
    {
      AllocationTick = allocationTick;
      CallStack = callStack;
    }

    public AllocationTick AllocationTick { get; }
    public CallStack CallStack { get; }
  }
}
