/*
 * Keeps counters in a memory-mapped section header: read and write offsets, miss counts and the
 * block size. The writing-side constructor reserves eight spare bytes, shifts the struct to an
 * 8-byte-aligned address and stores that shift in the header's first byte. The reading-side
 * constructor reads the byte back to find the same struct. Offsets are accessed with volatile or
 * interlocked operations.
 */
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
public unsafe class ChunkedRingBufferSectionHeader
{
  internal struct HeaderData
  {
    public const byte Alignment = 8;
    public long VirtualReadOffset;
    public long VirtualWriteOffset;
    public long WritesMissCount;
    public long ElementsMissCount;
    public int BlockSize;
  }

  private readonly HeaderData* myHeaderDataPtr;

  public ChunkedRingBufferSectionHeader(Lifetime lifetime, IMemoryMappedSection mmsSection, int blockSize)
  {
    var header = mmsSection.CreateHeader(lifetime, sizeof(HeaderData) + 8);

    long ptrLongValue = header.DataPtr.ToInt64();
    // The shift is 1 to 8, never 0, so the struct never overlaps the shift byte: a pointer ending
    // in 0x13 gives 0x13 % 8 = 3 and a shift of 5, placing the struct at 0x18.
    byte locationShift = (byte)(8 - ptrLongValue % 8);
    *(byte*)header.DataPtr.ToPointer() = locationShift;
    var dataPtr = header.DataPtr;
    dataPtr = new IntPtr(dataPtr.ToInt64() + locationShift);
    myHeaderDataPtr = (HeaderData*)dataPtr.ToPointer();
    myHeaderDataPtr->BlockSize = blockSize;
  }

  public ChunkedRingBufferSectionHeader(Lifetime lifetime, IReadonlyMemoryMappedSection mmsSection)
  {
    var header = mmsSection.LoadHeader(lifetime);
    if (header == null) throw new ApplicationException("Inconsistent streaming storage");
    byte locationShift = *(byte*)header.DataPtr.ToPointer();
    var dataPtr = header.DataPtr;
    dataPtr = new IntPtr(dataPtr.ToInt64() + locationShift);
    myHeaderDataPtr = (HeaderData*)dataPtr.ToPointer();
  }

  public void IncrementVirtualReadOffset(long count)
  {
    // Adds count with a volatile read followed by a volatile write, not with an atomic add.
    Volatile.Write(ref myHeaderDataPtr->VirtualReadOffset, VirtualReadOffset + count);
  }

  public void IncrementVirtualWriteOffset()
  {
    Interlocked.Increment(ref myHeaderDataPtr->VirtualWriteOffset);
  }

  public long VirtualReadOffset => Volatile.Read(ref myHeaderDataPtr->VirtualReadOffset);
  public long VirtualWriteOffset => Volatile.Read(ref myHeaderDataPtr->VirtualWriteOffset);
  public int BlockSize => Volatile.Read(ref myHeaderDataPtr->BlockSize);
}
