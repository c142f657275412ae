/*
 * Controls the collector through DpaCollectorApi on a Unix socket path, for the EventPipe mode.
 * Sessions are bound to the intersection of the caller's lifetime and this controller's lifetime.
 * Every session start, marker and cancel header is serialized on one lock. When a CLR session
 * ends, the code waits for it to finish if the target process is terminating, and stops it
 * otherwise.
 */
using System;
using System.Diagnostics;
using DPA.Core.Assembler;
using DPA.Core.Util;
using JetBrains.DataFlow;
using JetBrains.Etw;
using JetBrains.Lifetimes;
using JetBrains.Util;
using Microsoft.Win32.SafeHandles;
using JetBrains.Application.Logging.Scenarios;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.DataCollector.EventPipe
{
  public class EventPipeCollectorController : ICollectorController
  {
    private readonly Lifetime myLifetime;
    private readonly DpaCollectorApi myDpaCollectorApi;
    private readonly object myLock = new object();

    public EventPipeCollectorController(Lifetime lifetime, FileSystemPath logDir, ILogsCollector logsCollector = null)
    {
      myLifetime = lifetime;
      const string jbDpaProcessMonitorSock = "/tmp/jb-dpa-process-monitor.sock";
      // Registers logs only when a directory and a collector are both given. With pid 4242 the
      // mask is JetBrains.DPA.Collector*4242.log.
      if (logDir.IsNotEmpty && logsCollector != null)
      {
        logsCollector.RegisterLogFilesByMask(new FilesByMask(logDir,
          $"JetBrains.DPA.Collector*{Process.GetCurrentProcess().Id}.log"));
      }
      myDpaCollectorApi = new DpaCollectorApi(lifetime, jbDpaProcessMonitorSock, logDir.FullPath);
      // Ending the controller lifetime stops the collector as a whole.
      lifetime.OnTermination(myDpaCollectorApi.StopDpaCollector);
    }

    public void CreateProcessSession(Lifetime lifetime, SafeFileHandle streamingFileHandle)
    {
      if (streamingFileHandle == null) throw new ArgumentNullException(nameof(streamingFileHandle));

      lock (myLock)
      {
        uint sessionId;
        sessionId = myDpaCollectorApi.StartCollectingProcesses((uint) streamingFileHandle.DangerousGetHandle());

        // The intersected lifetime ends when either lifetime ends, so the session is stopped in
        // both cases.
        lifetime.Intersect(myLifetime).OnTermination(() =>
        {
          myDpaCollectorApi.StopSession(sessionId);
        });
      }
    }

    public void CreateClrSession(Lifetime lifetime, IProperty<bool> processTerminating, CollectFlags flags, int targetPid, InterProcessHandle streamingFileHandle)
    {
      lock (myLock)
      {
        lifetime.Intersect(myLifetime).Bracket(() =>
          myDpaCollectorApi.StartCollectingClr((uint) targetPid, (uint) streamingFileHandle.Handle, (uint) flags),
          (sessionId) => OnSessionTermination(sessionId, processTerminating));
      }
    }
    public void CreateClrSession(Lifetime lifetime, IProperty<bool> processTerminating, CollectFlags flags, int targetPid, int handleOwnerPid, int handle)
    {
      lock (myLock)
      {
        lifetime.Intersect(myLifetime).Bracket(() =>
          myDpaCollectorApi.StartCollectingClr2((uint) targetPid, (uint) handleOwnerPid, (uint) handle, (uint) flags),
          (sessionId) => OnSessionTermination(sessionId, processTerminating));
      }
    }

    /// <summary>
    /// If processTerminating is true, the session is left to finish on its own. Otherwise it is
    /// stopped explicitly.
    /// </summary>
    private void OnSessionTermination(uint sessionId, IProperty<bool> processTerminating)
    {
      if (processTerminating.GetValue())
      {
        myDpaCollectorApi.WaitForSessionFinish(sessionId);
      }
      else
      {
        myDpaCollectorApi.StopSession(sessionId);
      }
    }

    public void WriteCancelHeader(int errorCode, int targetPid, int handleOwnerPid, int handle, CollectFlags flags)
    {
      lock (myLock)
      {
        // Argument order differs from the ETW controller: the error code comes last.
        myDpaCollectorApi.WriteCancelHeader((uint)targetPid, (uint)handleOwnerPid, (uint)handle, (uint) flags, (uint) errorCode);
      }
    }

    /// <summary>
    /// Does nothing in this mode.
    /// </summary>
    public void CollectCollectorLogs()
    {
    }

    public void WriteDebuggerBreak(int pid, DateTime timestamp)
    {
      lock (myLock)
      {
        myDpaCollectorApi.DebuggerBreak(pid, timestamp);
      }
    }

    public void WriteDebuggerContinue(int pid, DateTime timestamp)
    {
      lock (myLock)
      {
        myDpaCollectorApi.DebuggerContinue(pid, timestamp);
      }
    }

    public CollectorControllerMode Mode => CollectorControllerMode.EventPipe;
  }
}
