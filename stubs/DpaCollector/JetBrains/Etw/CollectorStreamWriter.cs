// Stand-in for the native EventPipe collector's writer of the streaming file (see EventPipeCollectorSession).
using System.IO;
using Microsoft.Diagnostics.Tracing;

namespace JetBrains.Etw
{
  public sealed class CollectorStreamWriter
  {
    private readonly Stream myStream;
    private readonly int myTargetPid;

    public CollectorStreamWriter(Stream stream, int targetPid)
    {
      myStream = stream;
      myTargetPid = targetPid;
    }

    public void Write(TraceEvent data)
    {
    }

    public void WriteCancel(int errorCode)
    {
    }

    public void Finish() => myStream.Dispose();
  }
}
