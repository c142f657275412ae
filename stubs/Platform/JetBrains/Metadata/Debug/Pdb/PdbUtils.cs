// Stand-in for the vendor platform's pdb helpers: the format of a pdb, told by its first bytes, and its
// identity (guid and age) as the symbol servers key it.
using System;
using System.IO;
using System.Reflection.Metadata;
using System.Text;
using JetBrains.Util;
using JetBrains.Metadata.Utils.PE.Directories;

namespace JetBrains.Metadata.Debug.Pdb
{
  public static class PdbUtils
  {
    private static readonly byte[] ourWindowsPdbSignature = Encoding.ASCII.GetBytes("Microsoft C/C++ MSF 7.00\r\n\u001ADS\0\0\0");
    private static readonly byte[] ourPortablePdbSignature = { 0x42, 0x53, 0x4A, 0x42 }; // "BSJB", the metadata root's signature

    /// <summary>Reads the pdb's signature from the stream's position (which it moves); false when it is neither a Windows nor a portable pdb.</summary>
    public static bool TryGetPdbType(Stream stream, out DebugInfoType type)
    {
      var header = new byte[ourWindowsPdbSignature.Length];
      var read = 0;
      for (int count; read < header.Length && (count = stream.Read(header, read, header.Length - read)) > 0; )
        read += count;
      type = StartsWith(header, read, ourWindowsPdbSignature) ? DebugInfoType.IMAGE_DEBUG_TYPE_CODEVIEW
        : StartsWith(header, read, ourPortablePdbSignature) ? DebugInfoType.IMAGE_DEBUG_TYPE_EMBEDDED_PORTABLE_PDB
        : DebugInfoType.IMAGE_DEBUG_TYPE_UNKNOWN;
      return type != DebugInfoType.IMAGE_DEBUG_TYPE_UNKNOWN;
    }

    private static bool StartsWith(byte[] header, int length, byte[] signature)
    {
      if (length < signature.Length) return false;
      for (var i = 0; i < signature.Length; i++)
        if (header[i] != signature[i]) return false;
      return true;
    }

    /// <summary>The pdb's kind and identity; null when the file can't be read or is no pdb.</summary>
    public static DebugInfo TryGetPdbDebugInfo(FileSystemPath pdbPath)
    {
      try
      {
        using var stream = File.OpenRead(pdbPath.FullPath);
        if (!TryGetPdbType(stream, out var type))
          return null;
        stream.Position = 0;
        if (type == DebugInfoType.Portable)
        {
          using var provider = MetadataReaderProvider.FromPortablePdbStream(stream, MetadataStreamOptions.LeaveOpen);
          var id = provider.GetMetadataReader().DebugMetadataHeader.Id;
          return new DebugInfo(type, new Guid(id.AsSpan(0, 16)), -1);
        }
        return ReadWindowsPdbInfo(new BinaryReader(stream));
      }
      catch (Exception e) when (e is IOException or UnauthorizedAccessException or BadImageFormatException or EndOfStreamException)
      {
        return null;
      }
    }

    /// <summary>The guid without dashes, then the age in hex: the key of a pdb on a symbol server.</summary>
    public static string GeneratePdbSignatureString(DebugInfo debugInfo) =>
      debugInfo.Guid.ToString("N").ToUpperInvariant() + debugInfo.Age.ToString("X");

    // An MSF file: its super block names the block that lists the directory's blocks; the directory
    // gives each stream's size and blocks; stream 1 (the pdb stream) starts with version, time stamp,
    // age and guid.
    private static DebugInfo ReadWindowsPdbInfo(BinaryReader reader)
    {
      reader.BaseStream.Position = 32;
      var blockSize = reader.ReadInt32();
      reader.BaseStream.Position = 52;
      var directoryMapBlock = reader.ReadInt32();
      reader.BaseStream.Position = (long) directoryMapBlock * blockSize;
      var directoryBlock = reader.ReadInt32();
      reader.BaseStream.Position = (long) directoryBlock * blockSize;
      var streamCount = reader.ReadInt32();
      var stream0Size = reader.ReadInt32();
      reader.BaseStream.Position += (streamCount - 2) * 4L + 4 + (stream0Size + blockSize - 1) / blockSize * 4L;
      var pdbStreamBlock = reader.ReadInt32();
      reader.BaseStream.Position = (long) pdbStreamBlock * blockSize + 8;
      var age = reader.ReadInt32();
      return new DebugInfo(DebugInfoType.Windows, new Guid(reader.ReadBytes(16)), age);
    }
  }
}
