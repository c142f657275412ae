// Stand-in for the vendor platform's StreamEx: text written to a stream through a writer that is
// flushed and let go when the action ends (the stream stays with its owner).
using System;
using System.IO;
using System.Text;

namespace JetBrains.Util
{
  public static class StreamEx
  {
    public static void StreamWriter(this Stream stream, Action<StreamWriter> write)
    {
      using var writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, leaveOpen: true);
      write(writer);
    }
  }
}
