// Stand-in for the vendor platform's AsyncPipeStream: a pipe in memory: what is written is read in order; a read waits for data until the pipe is finished (then it reads the end), or its lifetime ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Util
{
  public sealed class AsyncPipeStream : Stream
  {
    private readonly Lifetime myLifetime;
    private readonly Queue<byte[]> myChunks = new Queue<byte[]>();
    private byte[] myCurrent = new byte[0];
    private int myOffset;
    private bool myFinished;

    public AsyncPipeStream(Lifetime lifetime)
    {
      myLifetime = lifetime;
      lifetime.OnTermination(Finish);
    }

    /// <summary>No more data comes: reads give the end once the data is read.</summary>
    public void Finish()
    {
      lock (myChunks)
      {
        myFinished = true;
        Monitor.PulseAll(myChunks);
      }
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      var chunk = new byte[count];
      Array.Copy(buffer, offset, chunk, 0, count);
      lock (myChunks)
      {
        myChunks.Enqueue(chunk);
        Monitor.PulseAll(myChunks);
      }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      lock (myChunks)
      {
        while (myOffset == myCurrent.Length)
        {
          if (myChunks.Count > 0)
          {
            myCurrent = myChunks.Dequeue();
            myOffset = 0;
          }
          else if (myFinished) return 0;
          else Monitor.Wait(myChunks);
        }
        var read = Math.Min(count, myCurrent.Length - myOffset);
        Array.Copy(myCurrent, myOffset, buffer, offset, read);
        myOffset += read;
        return read;
      }
    }

    public override bool CanRead => true;
    public override bool CanSeek => false;
    public override bool CanWrite => true;
    public override long Length => throw new NotSupportedException();
    public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public override void Flush() { }
    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
    public override void SetLength(long value) => throw new NotSupportedException();
  }
}
