// Stand-in for the vendor platform's pdb helpers: the format of a pdb, told by its first bytes.
using System.IO;
using System.Text;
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
  }
}
