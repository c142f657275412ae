// Stand-in for the vendor platform's reading of an async method's stepping information (a custom
// debug information record of portable pdbs): where the method catches its exceptions, and for each
// await the IL offset it yields at and the method and offset it resumes at.
using System.Collections.Generic;
using System.IO;

namespace JetBrains.Metadata.Reader.Impl.CustomDebugInformation
{
  public sealed class AsyncMethodSteppingInformationData
  {
    public AsyncMethodSteppingInformationData(uint catchHandlerOffset, uint[] yieldOffsets, uint[] resumeOffsets, uint[] resumeMethods)
    {
      CatchHandlerOffset = catchHandlerOffset;
      YieldOffsets = yieldOffsets;
      ResumeOffsets = resumeOffsets;
      ResumeMethods = resumeMethods;
    }

    /// <summary>The IL offset of the method's catch handler plus one; 0 when it has none.</summary>
    public uint CatchHandlerOffset { get; }

    public uint[] YieldOffsets { get; }

    public uint[] ResumeOffsets { get; }

    /// <summary>The tokens of the methods the awaits resume in (the MoveNext itself as a rule).</summary>
    public uint[] ResumeMethods { get; }

    /// <summary>Reads the record's blob: the catch handler offset, then per await the yield offset, the resume offset and the resume method's row (compressed).</summary>
    public static AsyncMethodSteppingInformationData Read(byte[] blob)
    {
      using var reader = new BinaryReader(new MemoryStream(blob));
      var catchHandlerOffset = reader.ReadUInt32();
      List<uint> yields = new(), resumes = new(), methods = new();
      while (reader.BaseStream.Position + 8 < reader.BaseStream.Length)
      {
        yields.Add(reader.ReadUInt32());
        resumes.Add(reader.ReadUInt32());
        methods.Add(0x06000000 | ReadCompressed(reader));
      }
      return new AsyncMethodSteppingInformationData(catchHandlerOffset, yields.ToArray(), resumes.ToArray(), methods.ToArray());
    }

    private static uint ReadCompressed(BinaryReader reader)
    {
      uint first = reader.ReadByte();
      if ((first & 0x80) == 0)
        return first;
      if ((first & 0x40) == 0)
        return ((first & 0x3F) << 8) | reader.ReadByte();
      return ((first & 0x1F) << 24) | ((uint)reader.ReadByte() << 16) | ((uint)reader.ReadByte() << 8) | reader.ReadByte();
    }
  }
}
