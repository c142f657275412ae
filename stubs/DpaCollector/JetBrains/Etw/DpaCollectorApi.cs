// Stand-in for the native EventPipe collector's API (the profiler's process monitor and its socket
// are not here). It does the collector's work with the served EventPipe client and event parser:
// a CLR session opens an EventPipe session in the target process with the providers its flags ask
// for, and writes the events into the session's streaming file, which the analysis reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Etw
{
  public sealed class DpaCollectorApi
  {
    private readonly Dictionary<uint, EventPipeCollectorSession> mySessions = new Dictionary<uint, EventPipeCollectorSession>();
    private readonly string myLogDir;
    private int myLastSessionId;

    public DpaCollectorApi(Lifetime lifetime, string socketPath, string logDir)
    {
      myLogDir = logDir;
    }

    /// <summary>Streams the processes that start: the stand-in has no process monitor, so the session streams none.</summary>
    public uint StartCollectingProcesses(uint handle) => NewSession(null);

    public uint StartCollectingClr(uint targetPid, uint handle, uint flags) =>
      NewSession(new EventPipeCollectorSession((int)targetPid, OpenHandle(Environment.ProcessId, (int)handle), flags));

    public uint StartCollectingClr2(uint targetPid, uint handleOwnerPid, uint handle, uint flags) =>
      NewSession(new EventPipeCollectorSession((int)targetPid, OpenHandle((int)handleOwnerPid, (int)handle), flags));

    public void StopSession(uint sessionId) => Take(sessionId)?.Stop(false);

    public void WaitForSessionFinish(uint sessionId) => Take(sessionId)?.Stop(true);

    /// <summary>Writes the header of a stream whose session could not start, with the error.</summary>
    public void WriteCancelHeader(uint targetPid, uint handleOwnerPid, uint handle, uint flags, uint errorCode)
    {
      using var stream = OpenHandle((int)handleOwnerPid, (int)handle);
      EventPipeCollectorSession.WriteCancelHeader(stream, (int)targetPid, (int)errorCode);
    }

    public void DebuggerBreak(int pid, DateTime timestamp) => ForProcess(pid, session => session.DebuggerBreak(timestamp));

    public void DebuggerContinue(int pid, DateTime timestamp) => ForProcess(pid, session => session.DebuggerContinue(timestamp));

    public void StopDpaCollector()
    {
      List<EventPipeCollectorSession> sessions;
      lock (mySessions)
      {
        sessions = new List<EventPipeCollectorSession>(mySessions.Values);
        mySessions.Clear();
      }
      foreach (var session in sessions) session?.Stop(false);
    }

    private uint NewSession(EventPipeCollectorSession session)
    {
      var id = (uint)Interlocked.Increment(ref myLastSessionId);
      lock (mySessions) mySessions[id] = session;
      session?.Start();
      return id;
    }

    private EventPipeCollectorSession Take(uint sessionId)
    {
      lock (mySessions)
      {
        if (!mySessions.Remove(sessionId, out var session)) return null;
        return session;
      }
    }

    private void ForProcess(int pid, Action<EventPipeCollectorSession> action)
    {
      List<EventPipeCollectorSession> sessions;
      lock (mySessions) sessions = new List<EventPipeCollectorSession>(mySessions.Values);
      foreach (var session in sessions)
        if (session != null && session.TargetPid == pid) action(session);
    }

    /// <summary>The streaming file, through the handle its owner process holds (on Linux, its descriptor under /proc).</summary>
    private static Stream OpenHandle(int ownerPid, int handle) =>
      new FileStream($"/proc/{ownerPid}/fd/{handle}", FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
  }
}
