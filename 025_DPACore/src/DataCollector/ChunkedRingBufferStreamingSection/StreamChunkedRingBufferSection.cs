/*
 * Reads a byte stream that a writer lays out in fixed-size blocks of a memory-mapped data section.
 * An index section names the block that follows each block, and a shared header holds the counts
 * of bytes written and read. Reads go through one mapped view at a time. When a view is used up,
 * MoveView either follows the index to the next block or remaps the rest of the current block.
 * Every read advances the header's read offset, and values that straddle a view end are assembled
 * byte by byte.
 */
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;

public sealed class StreamChunkedRingBufferSection : IStreamSection
{
  [NotNull] private readonly IReadonlyMemoryMappedSectionData mySectionData;
  [NotNull] private IReadonlyMemoryMappedView myCurrentView;
  [NotNull] private readonly SequentialLifetimes myCurrentViewLifetime;

  /// <summary>
  /// Read and end positions are relative to the start of myCurrentView, not to the data section.
  /// </summary>
  private long myCurrentViewReadOffset;
  private long myCurrentViewEndOffset;

  private readonly int myBlockSize;
  private readonly ChunkedRingBufferSectionHeader myChunkedRingBufferSectionHeader;
  private readonly Int32Section myIndexSection;
  /// <summary>
  /// Block holding the current view; it starts at 0 and changes only when a read ends exactly on a
  /// block boundary.
  /// </summary>
  private int myReadBlock;

  public StreamChunkedRingBufferSection(Lifetime lifetime, [NotNull] IMemoryMappedSection section)
  {
    if (section is null) { throw new ArgumentNullException(nameof(section)); }
    GetInnerSections(lifetime, section, out myIndexSection, out mySectionData);
    myChunkedRingBufferSectionHeader = new ChunkedRingBufferSectionHeader(lifetime, section);
    myBlockSize = myChunkedRingBufferSectionHeader.BlockSize;
    myCurrentViewLifetime = new SequentialLifetimes(lifetime);
    myReadBlock = 0;
    myCurrentView = mySectionData.MapView(myCurrentViewLifetime.Next(), 0, myBlockSize);
    myCurrentViewReadOffset = 0;
    // The first view starts at block 0 and is clipped to one block, or to the view's size if the
    // mapping came back smaller.
    myCurrentViewEndOffset = Math.Min(myCurrentView.Size, myBlockSize);
  }

  private void GetInnerSections(Lifetime lifetime, IMemoryMappedSection section,
    out Int32Section indexSection,
    out IReadonlyMemoryMappedSectionData sectionData)
  {
    indexSection = null;
    sectionData = null;
    // This short-lived lifetime only covers enumerating the entries; sections created from them
    // are bound to the outer lifetime so they outlive this method.
    var lifetimeDefinition = new LifetimeDefinition();

    try
    {
      var sectionsEnumerator = section.LoadSections(lifetimeDefinition.Lifetime);
      while (sectionsEnumerator.MoveNext())
      {
        var type = (ChunkedRingBufferSectionType)sectionsEnumerator.Current.Type;
        // Entry types other than Index and Data are skipped; a missing Index or Data entry leaves
        // its out parameter null.
        switch (type)
        {
          case ChunkedRingBufferSectionType.Index:
            indexSection = new Int32Section(lifetime, sectionsEnumerator.Current.CreateSection(lifetime));
            break;
          case ChunkedRingBufferSectionType.Data:
            var data = sectionsEnumerator.Current.CreateSection(lifetime).LoadSectionData(lifetime);
            // A Data entry with no loadable data aborts construction.
            if (data == null) { throw new ApplicationException(); }
            sectionData = data;
            break;
        }
      }
    }
    finally
    {
      lifetimeDefinition?.Dispose();
    }
  }

  public bool HasDataToRead
  {
    get
    {
      Assertion.Assert(VirtualReadOffset <= VirtualWritePosition, "VirtualReadPosition <= VirtualWritePosition {0} <= {1}", VirtualReadOffset, VirtualWritePosition);
      // True while the header's written byte count is ahead of its read count.
      return
        VirtualReadOffset < VirtualWritePosition;
    }
  }

  private long VirtualReadOffset => myChunkedRingBufferSectionHeader.VirtualReadOffset;
  private long VirtualWritePosition => myChunkedRingBufferSectionHeader.VirtualWriteOffset;

  public bool ReadBoolean()
  {
    // Any nonzero byte reads as true.
    return Convert.ToBoolean(ReadByte());
  }

  public byte ReadByte()
  {
    CheckDataReady(1);
    var result = System.Runtime.InteropServices.Marshal.ReadByte(CurrentViewReadPtr);
    MoveVirtualReadOffset(1);
    return result;
  }

  public byte[] ReadBytes(int count)
  {
    if (count < 0)
      throw new ArgumentOutOfRangeException(nameof(count));
    // A zero count returns a shared empty array without touching the stream.
    if (count == 0)
      return EmptyArray<byte>.Instance;

    var data = new byte[count];

    Read(data, 0, count);

    return data;
  }

  public void Read(byte[] buffer, int offset, int count)
  {
    if (buffer.Length < offset + count) { throw new ArgumentOutOfRangeException(nameof(buffer)); }
    // CheckDataReady only ensures that enough unread bytes exist in total; the loop below splits
    // the copy at each view end.
    CheckDataReady(count);
    int dstPos = offset;
    int countLeftBytes = count;
    while (countLeftBytes > 0)
    {
      // With 10 bytes left in the view and 25 requested, the first pass copies 10,
      // MoveVirtualReadOffset switches views, and the next pass copies the other 15.
      int viewBlockReadCount = (int)Math.Min(CurrentViewCanReadBytes, countLeftBytes);
      System.Runtime.InteropServices.Marshal.Copy(CurrentViewReadPtr, buffer, dstPos, viewBlockReadCount);
      MoveVirtualReadOffset(viewBlockReadCount);

      dstPos += viewBlockReadCount;
      countLeftBytes -= viewBlockReadCount;
    }
  }

  /// <summary>
  /// Slow path for values that cross a view end: bytes are copied one at a time, in stream order,
  /// into the destination's memory. Callers check readiness first.
  /// </summary>
  private unsafe void ReadToPtr(byte* destPtr, int count)
  {
    int countLeftBytes = count;
    while (countLeftBytes > 0)
    {
      int viewBlockReadCount = (int)Math.Min(CurrentViewCanReadBytes, countLeftBytes);
      byte* srcPtr = (byte*)CurrentViewReadPtr;

      for (int i = 0; i < viewBlockReadCount; i++)
      {
        *destPtr++ = srcPtr[i];
      }

      MoveVirtualReadOffset(viewBlockReadCount);

      countLeftBytes -= viewBlockReadCount;
    }
  }

  public string ReadUtf8String(ref byte[] bytesCache, ref char[] charsCache)
  {
    // Each string is prefixed with its UTF-8 byte length as a 32-bit value.
    int stringLength = (int)ReadUInt32();
    if (bytesCache.Length < stringLength)
    {
      bytesCache = new byte[stringLength];
    }
    // UTF-8 never decodes to more chars than it has bytes, so a char cache as long as the byte
    // count is enough. Both caches only grow, so callers can reuse them across strings.
    if (charsCache.Length < stringLength)
    {
      charsCache = new char[stringLength];
    }

    Read(bytesCache, 0, stringLength);
    int actualCharsCount = System.Text.Encoding.UTF8.GetChars(bytesCache, 0, stringLength, charsCache, 0);
    return new string(charsCache, 0, actualCharsCount);
  }

  public string ReadUtf8String()
  {
    int stringLength = (int)ReadUInt32();
    return System.Text.Encoding.UTF8.GetString(ReadBytes(stringLength));
  }

  public unsafe short ReadInt16()
  {
    CheckDataReady(2);
    short result;
    // Fast path reads the value in place when it lies wholly in the current view; otherwise its
    // bytes are gathered across the view boundary. ReadInt32, ReadInt64 and ReadGuid split the
    // same way.
    if (CurrentViewCanReadBytes >= 2)
    {
      result = System.Runtime.InteropServices.Marshal.ReadInt16(myCurrentView.MappedPointer, (int)myCurrentViewReadOffset);
      MoveVirtualReadOffset(2);
    }
    else
    {
      ReadToPtr((byte*)&result, 2);
    }
    return result;
  }

  public ushort ReadUInt16()
  {
    // Reinterprets the signed value's bits, with no range check.
    return (ushort)ReadInt16();
  }

  public unsafe int ReadInt32()
  {
    CheckDataReady(4);
    int result;
    if (CurrentViewCanReadBytes >= 4)
    {
      result = System.Runtime.InteropServices.Marshal.ReadInt32(myCurrentView.MappedPointer, (int)myCurrentViewReadOffset);
      MoveVirtualReadOffset(4);
    }
    else
    {
      ReadToPtr((byte*)&result, 4);
    }
    return result;
  }

  public uint ReadUInt32()
  {
    return (uint)ReadInt32();
  }

  public unsafe long ReadInt64()
  {
    CheckDataReady(8);
    long result;
    if (CurrentViewCanReadBytes >= 8)
    {
      result = System.Runtime.InteropServices.Marshal.ReadInt64(myCurrentView.MappedPointer, (int)myCurrentViewReadOffset);
      MoveVirtualReadOffset(8);
    }
    else
    {
      ReadToPtr((byte*)&result, 8);
    }
    return result;
  }

  public ulong ReadUInt64()
  {
    return (ulong)ReadInt64();
  }

  public unsafe Guid ReadGuid()
  {
    CheckDataReady(sizeof(Guid));
    Guid result;
    if (CurrentViewCanReadBytes >= sizeof(Guid))
    {
      result = System.Runtime.InteropServices.Marshal.PtrToStructure<Guid>(CurrentViewReadPtr);
      MoveVirtualReadOffset(sizeof(Guid));
    }
    else
    {
      ReadToPtr((byte*)&result, sizeof(Guid));
    }
    return result;
  }

  private long CurrentViewCanReadBytes
  {
    get
    {
      // Bytes readable without moving the view, limited by both the view end and the unread bytes
      // the header reports: a view end of 4096, a read offset of 4000 and 50 unread bytes give 50.
      long currentViewCanReadBytes = Math.Min(myCurrentViewEndOffset - myCurrentViewReadOffset,
                             VirtualWritePosition - VirtualReadOffset);
      Assertion.Assert(currentViewCanReadBytes >= 0,
        "currentViewCanReadBytes >= 0 " +
        "myCurrentViewEndOffset: {0},  myCurrentViewReadOffset: {1}, VirtualWritePosition: {2}, VirtualReadPosition: {3}",
        myCurrentViewEndOffset, myCurrentViewReadOffset, VirtualWritePosition, VirtualReadOffset);
      return currentViewCanReadBytes;
    }
  }

  private IntPtr CurrentViewReadPtr => IntPtr.Add(myCurrentView.MappedPointer, (int)myCurrentViewReadOffset);

  private void CheckDataReady(int bytesCount)
  {
    // Returns at once when the current view covers the request; otherwise the request may still
    // span views, and only a shortfall in total unread bytes throws.
    if (bytesCount <= CurrentViewCanReadBytes) return;
    if (VirtualReadOffset + bytesCount > VirtualWritePosition)
      throw new ApplicationException("Storage is inconsistent");
  }

  private void MoveView(long virtualReadOffset)
  {
    Assertion.Assert(virtualReadOffset > 0, "virtualReadOffset > 0 {0} > 0", virtualReadOffset);

    // A zero remainder means the read ended on a block boundary, so the next block comes from the
    // index; otherwise the current block is remapped from that point. With a block size of 4096,
    // offset 8192 follows the index, while 5000 stays in the block at shift 904 with 3192 bytes
    // left.
    long blockShift = virtualReadOffset % myBlockSize;
    if (blockShift == 0)
    {
      myReadBlock = myIndexSection[myReadBlock];
      Assertion.Assert(myReadBlock >= 0, "myReadBlock >= 0 {0} >= 0", myReadBlock);
    }

    long newDataPos = myReadBlock * myBlockSize + blockShift;
    long viewSize = myBlockSize - blockShift;
    // The mapping may begin before the requested position, so the read offset is taken relative to
    // the view's actual Position, and the end is capped by the view size and the block's remaining
    // bytes.
    myCurrentView = mySectionData.MapView(myCurrentViewLifetime.Next(), newDataPos, myBlockSize);
    myCurrentViewReadOffset = newDataPos - myCurrentView.Position;
    myCurrentViewEndOffset = Math.Min(myCurrentView.Size, myCurrentViewReadOffset + viewSize);
    Assertion.Assert(myCurrentViewEndOffset > myCurrentViewReadOffset, "myCurrentViewEndOffset > myCurrentViewReadOffset {0} > {1}, " +
                                                                    "myCurrentView.Position: {2} virtualReadOffset:{3}, myReadBlock:{4}",
      myCurrentViewEndOffset, myCurrentViewReadOffset, myCurrentView.Position, virtualReadOffset, myReadBlock);
  }

  private void MoveVirtualReadOffset(long readBytesCount)
  {
    Assertion.Assert(readBytesCount > 0, "readBytesCount > 0 {0} > 0", readBytesCount);
    myCurrentViewReadOffset += readBytesCount;
    Assertion.Assert(myCurrentViewReadOffset <= myCurrentViewEndOffset,
      "myCurrentViewReadOffset <= myCurrentViewEndOffset {0} <= {1}",
      myCurrentViewReadOffset, myCurrentViewEndOffset);
    // The view moves once its end is reached; the target adds readBytesCount because the header
    // has not yet been advanced.
    if (myCurrentViewReadOffset == myCurrentViewEndOffset)
    {
      MoveView(VirtualReadOffset + readBytesCount);
    }
    myChunkedRingBufferSectionHeader.IncrementVirtualReadOffset(readBytesCount);
  }
}
