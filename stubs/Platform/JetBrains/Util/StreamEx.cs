// Stand-in for the vendor platform's StreamEx: text written to a stream in UTF-8 (without a byte
// order mark), directly or through a writer that is flushed and let go when the action ends (the
// stream stays with its owner).
using System;
using System.IO;
using System.Text;

namespace JetBrains.Util
{
  public static class StreamEx
  {
    /// <summary>Moves the stream back to its start.</summary>
    public static void Rewind(this Stream stream) => stream.Position = 0;

    /// <summary>Writes the text in UTF-8 (without a byte order mark).</summary>
    public static void WriteUtf8(this Stream stream, string text)
    {
      var bytes = new UTF8Encoding(false).GetBytes(text);
      stream.Write(bytes, 0, bytes.Length);
    }

    public static void StreamWriter(this Stream stream, Action<StreamWriter> write)
    {
      using var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, leaveOpen: true);
      write(writer);
    }

    /// <summary>Reads the stream from its position to its end.</summary>
    public static byte[] ReadAllBytes(this Stream stream)
    {
      using var copy = new MemoryStream();
      stream.CopyTo(copy);
      return copy.ToArray();
    }

    /// <summary>Disposes the stream when the lifetime ends; returns the stream.</summary>
    public static T WithLifetime<T>(this T stream, JetBrains.Lifetimes.Lifetime lifetime) where T : Stream
    {
      lifetime.OnTermination(stream);
      return stream;
    }
  }
}
