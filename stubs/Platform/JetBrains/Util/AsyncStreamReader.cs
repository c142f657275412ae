// Stand-in for the vendor platform's AsyncStreamReader: reads a stream's lines on a thread of its own and hands each to the callback, to the stream's end.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace JetBrains.Util
{
  public sealed class AsyncStreamReader
  {
    private readonly StreamReader myReader;
    private readonly Action<string> myOnLine;
    private readonly ManualResetEventSlim myEof = new ManualResetEventSlim(false);

    public AsyncStreamReader(Stream stream, Action<string> onLine, Encoding encoding)
    {
      myReader = new StreamReader(stream, encoding);
      myOnLine = onLine;
    }

    public void BeginReadLine() => new Thread(() =>
    {
      string line;
      while ((line = myReader.ReadLine()) != null) myOnLine(line);
      myEof.Set();
    }) { IsBackground = true, Name = nameof(AsyncStreamReader) }.Start();

    public void WaitUntilEof() => myEof.Wait();

    public void Close() => myReader.Dispose();
  }
}
