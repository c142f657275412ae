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
      var writer = new CollectorStreamWriter(myStream, TargetPid);
      try
      {
        mySession = new DiagnosticsClient(TargetPid).StartEventPipeSession(Providers(), requestRundown: false);
      }
      catch (Exception)
      {
        // Not a .NET process, or gone: the session is interrupted before it starts.
        writer.WriteCancel(ProcessNotFound);
        writer.Finish();
        return;
      }
      writer.Start();
      var source = new EventPipeEventSource(mySession.EventStream);
      source.Clr.All += writer.Write;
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

    public static void WriteCancelHeader(Stream stream, int targetPid, int errorCode)
    {
      var writer = new CollectorStreamWriter(stream, targetPid);
      writer.WriteCancel(errorCode);
      writer.Finish();
    }

    /// <summary>The error of a session whose process has no event pipe to open (the collector's code for no process of the requested id).</summary>
    private const int ProcessNotFound = 16010;

    private IEnumerable<EventPipeProvider> Providers()
    {
      // The runtime's garbage collections (its GC keyword) when the flags ask for them; else the
      // runtime's provider with none of its events, as an event pipe needs one.
      yield return (myFlags & GarbageCollectorSampleProvider) != 0
        ? new EventPipeProvider("Microsoft-Windows-DotNETRuntime", EventLevel.Informational, 0x1)
        : new EventPipeProvider("Microsoft-Windows-DotNETRuntime", EventLevel.Critical, 0);
    }

    /// <summary>The flag of the collector's garbage-collection events (the analysis' CollectFlags).</summary>
    private const uint GarbageCollectorSampleProvider = 1 << 4;
  }
}
