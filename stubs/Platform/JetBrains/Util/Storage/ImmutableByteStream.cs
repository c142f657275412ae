// Stand-in for the vendor platform's ImmutableByteStream: the bytes of a file's content, read as a
// stream or as text.
using System.Collections.Immutable;
using System.IO;
using System.Text;

namespace JetBrains.Util.Storage
{
  public sealed class ImmutableByteStream
  {
    private readonly ImmutableArray<byte> myBytes;

    private ImmutableByteStream(ImmutableArray<byte> bytes) => myBytes = bytes;

    public static ImmutableByteStream FromByteArray(ImmutableArray<byte> bytes) => new ImmutableByteStream(bytes);

    public byte[] ReadAllBytes() => System.Linq.ImmutableArrayExtensions.ToArray(myBytes);

    /// <summary>The content as text, with the encoding its byte order mark names (UTF-8 without one).</summary>
    public (string Text, Encoding Encoding) ReadTextFromFile()
    {
      using var reader = new StreamReader(new MemoryStream(ReadAllBytes()), Encoding.UTF8, true);
      var text = reader.ReadToEnd();
      return (text, reader.CurrentEncoding);
    }

    /// <summary>The content as a stream to read.</summary>
    public static implicit operator Stream(ImmutableByteStream content) => new MemoryStream(content.ReadAllBytes(), false);
  }
}
