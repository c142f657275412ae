// Stand-in for the native EventPipe collector's session of one process: it opens an EventPipe
// session in the process (the served diagnostics client), reads its events (the served event
// parser) and writes those the flags ask for into the session's streaming file.
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Threading;
using Microsoft.Diagnostics.NETCore.Client;
using Microsoft.Diagnostics.Tracing;

namespace JetBrains.Etw
{
  public sealed class EventPipeCollectorSession
  {
    private readonly Stream myStream;
    private readonly uint myFlags;
    private EventPipeSession mySession;
    private Thread myReader;

    public EventPipeCollectorSession(int targetPid, Stream stream, uint flags)
    {
      TargetPid = targetPid;
      myStream = stream;
      myFlags = flags;
    }

    public int TargetPid { get; }

    public void Start()
    {
      mySession = new DiagnosticsClient(TargetPid).StartEventPipeSession(Providers(), requestRundown: false);
      var source = new EventPipeEventSource(mySession.EventStream);
      var writer = new CollectorStreamWriter(myStream, TargetPid);
      source.Dynamic.All += writer.Write;
      myReader = new Thread(() =>
      {
        try { source.Process(); }
        catch (Exception) { }
        finally { writer.Finish(); }
      }) { IsBackground = true, Name = "EventPipe collector " + TargetPid };
      myReader.Start();
    }

    /// <summary>Ends the session: waiting for the process's events to end when it exits, else stopping them now.</summary>
    public void Stop(bool waitForProcessExit)
    {
      if (!waitForProcessExit)
      {
        try { mySession?.Stop(); }
        catch (Exception) { }
      }
      myReader?.Join(TimeSpan.FromSeconds(30));
      mySession?.Dispose();
    }

    public void DebuggerBreak(DateTime timestamp) { }
    public void DebuggerContinue(DateTime timestamp) { }

    public static void WriteCancelHeader(Stream stream, int targetPid, int errorCode) => new CollectorStreamWriter(stream, targetPid).WriteCancel(errorCode);

    private IEnumerable<EventPipeProvider> Providers()
    {
      // The runtime's GC, exception and contention events, and its counters every second.
      yield return new EventPipeProvider("Microsoft-Windows-DotNETRuntime", EventLevel.Informational, 0x1 | 0x8000 | 0x4000);
      yield return new EventPipeProvider("System.Runtime", EventLevel.Informational, 0,
        new Dictionary<string, string> { ["EventCounterIntervalSec"] = "1" });
    }
  }
}
