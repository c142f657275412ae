using System;

namespace DPA.Core.DataCollector.ChunkedRingBufferStreamingSection
{
  /// <summary>
  /// A stream of the collector's events, read value after value in the collector's byte order.
  /// </summary>
  public interface IStreamSection
  {
    bool HasDataToRead { get; }
    bool ReadBoolean();
    byte ReadByte();
    byte[] ReadBytes(int count);
    void Read(byte[] buffer, int offset, int count);
    string ReadUtf8String(ref byte[] bytesCache, ref char[] charsCache);
    string ReadUtf8String();
    short ReadInt16();
    ushort ReadUInt16();
    int ReadInt32();
    uint ReadUInt32();
    long ReadInt64();
    ulong ReadUInt64();
    Guid ReadGuid();
  }

  public static class StreamSectionEx
  {
    /// <summary>A UTF-16 string: its length in bytes, then its bytes, as the UTF-8 strings are written.</summary>
    public static string ReadUtf16String(this IStreamSection section)
    {
      var length = (int)section.ReadUInt32();
      return System.Text.Encoding.Unicode.GetString(section.ReadBytes(length));
    }

    /// <summary>A UTF-16 string read through the given caches, which grow when a string needs more.</summary>
    public static string ReadUtf16String(this IStreamSection section, ref byte[] bytesCache, ref char[] charsCache)
    {
      var length = (int)section.ReadUInt32();
      if (bytesCache.Length < length) bytesCache = new byte[length];
      if (charsCache.Length < length / 2) charsCache = new char[length / 2];
      section.Read(bytesCache, 0, length);
      var count = System.Text.Encoding.Unicode.GetChars(bytesCache, 0, length, charsCache, 0);
      return new string(charsCache, 0, count);
    }
  }
}
