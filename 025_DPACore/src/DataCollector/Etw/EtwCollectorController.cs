/*
 * Starts an external ETW collector through the host, connects a named-pipe client to the pipe name
 * the host returns, and drives the collector through an EtwCollectorProtocol. Start runs in the
 * constructor: it launches the host, connects, handshakes to learn the collector pid, then starts
 * the read loop. Every command after that goes through DoCommand. DoCommand serializes commands on
 * one lock, rejects commands once the protocol is gone or broken, and collects host logs on
 * failure. Sessions are bracketed by lifetimes, so a stop command is sent when the caller's
 * lifetime ends. The controller lifetime's termination runs Stop, which clears the protocol, stops
 * it, collects logs and disposes the pipe.
 */
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using DPA.Core.Assembler;
using DPA.Core.Util;
using JetBrains.Common.Util.Tasks;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Microsoft.Win32.SafeHandles;

namespace DPA.Core.DataCollector.Etw
{
  /// <summary>
  /// Carries a numeric code through Win32Exception.ErrorCode. DoCommand logs this type and does not
  /// rethrow it, unlike every other exception.
  /// </summary>
  public class CollectorException : System.ComponentModel.Win32Exception
  {
    public CollectorException(int errorCode, string message) : base(errorCode, message)
    {
    }

    /// <summary>
    /// Values run from 16001 to 16010 and travel as the exception's ErrorCode.
    /// </summary>
    public enum DpaErrorCodes
    {
      EtwHostTerminationCommandReceived = 16001,
      EtwHostDisconnected = 16002,
      EtwCollectorClientStopped = 16003,
      EtwCollectorStopped = 16004,
      MonitoringProcessExited = 16005,
      DpaDisabledForProcess = 16006,
      ProcessUnderProfiling = 16007,
      CantGetEnvironmentVariables = 16008,
      EmulatedProcessX64_ARM64 = 16009,
      NoProcessForRequestedPid = 16010,
    }
  }

  public class EtwCollectorController : ICollectorController
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<EtwCollectorController>();
    private readonly Lifetime myLifetime;
    private readonly IEtwCollectorHost myEtwCollectorHost;

    /// <summary>
    /// Passed in milliseconds (5000) to ConnectAsync in Start.
    /// </summary>
    private static readonly TimeSpan ourCollectorConnectionTimeout = TimeSpan.FromSeconds(5);
    /// <summary>
    /// Bounds how long DoCommand and Stop wait for myProtocolLock before giving up.
    /// </summary>
    private static readonly TimeSpan ourCollectorCommandTimeout = TimeSpan.FromSeconds(30);

    private NamedPipeClientStream myPipeStream;
    private EtwCollectorProtocol myEtwCollectorProtocol;
    private readonly object myProtocolLock = new object();
    private int myCollectorPid;
    /// <summary>
    /// Volatile because it is set by whichever thread timed out on the lock and read by the others.
    /// Nothing shown resets it, so once true every later DoCommand throws.
    /// </summary>
    private volatile bool myIsProtocolBroken;

    /// <summary>
    /// Start runs before Stop is registered, so if Start throws, no Stop is attached to the
    /// lifetime.
    /// </summary>
    public EtwCollectorController(Lifetime lifetime, IEtwCollectorHost etwCollectorHost, int timeout = 60_000)
    {
      myLifetime = lifetime;
      myEtwCollectorHost = etwCollectorHost;
      Start(etwCollectorHost, lifetime.ToCancellationToken(), timeout);
      lifetime.OnTermination(Stop);
    }

    /// <summary>
    /// Checks run in a fixed order: take the lock, then check for a null protocol, then the broken
    /// flag, then run the command. With failIfCollectorStopped false, a stopped controller turns
    /// the command into a logged no-op instead of an exception.
    /// </summary>
    private void DoCommand(Action command, bool failIfCollectorStopped = true)
    {
      var lockTaken = false;
      try
      {
        // If another command holds the lock for more than 30 s, this caller marks the protocol
        // broken, so all later commands fail too.
        Monitor.TryEnter(myProtocolLock, ourCollectorCommandTimeout, ref lockTaken);
        if (!lockTaken)
        {
          myIsProtocolBroken = true;
          throw new ApplicationException($"DpaCollecotor protocol broken");
        }

        if (myEtwCollectorProtocol == null)
        {
          // collector stopped
          if (failIfCollectorStopped)
          {
            throw new ApplicationException($"DpaEtwController already stopped");
          }
          ourLogger.Verbose("DpaEtwController is already stopped");
          return;
        }
        if (myIsProtocolBroken)
        {
          throw new ApplicationException($"DpaCollecotor protocol was broken");
        }

        command();
      }
      catch (CollectorException cex)
      {
        // The exception is swallowed after logging. The caller carries on, and in TrySession
        // sessionId stays null, so no stop is sent later.
        ourLogger.Error($"DpaCollecotor answered error: {cex.ErrorCode} {cex.Message}");

        myEtwCollectorHost.TryCollectLogs(myCollectorPid);
      }
      catch (Exception)
      {
        // Collects logs for any other failure, including the ApplicationExceptions thrown above,
        // then rethrows it to the caller.
        myEtwCollectorHost.TryCollectLogs(myCollectorPid);
        throw;
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(myProtocolLock);
      }
    }

    public void CreateClrSession(Lifetime lifetime, IProperty<bool> processTerminating, CollectFlags flags, int targetPid, InterProcessHandle streamingFileHandle)
    {
      // Splits the InterProcessHandle into its owner pid and raw handle value.
      CreateClrSession(lifetime, processTerminating, flags, targetPid, streamingFileHandle.OwnerPid, streamingFileHandle.Handle);
    }

    public void CreateClrSession(Lifetime lifetime, IProperty<bool> processTerminating, CollectFlags flags, int targetPid, 
      int handleOwnerPid, int handle)
    {
      TrySession(lifetime, "ClrSession", () => myEtwCollectorProtocol.StartCollectingClr(flags, (uint) targetPid, (uint) handleOwnerPid, (uint) handle));
    }

    public CollectorControllerMode Mode => CollectorControllerMode.ETW;

    public void CreateProcessSession(Lifetime lifetime, SafeFileHandle streamingFileHandle)
    {
      if (streamingFileHandle == null) throw new ArgumentNullException(nameof(streamingFileHandle));

      // The handle belongs to this process, so the current pid is sent as its owner. The handle
      // value is cast to int.
      CreateProcessSession(lifetime, Process.GetCurrentProcess().Id, (int) streamingFileHandle.DangerousGetHandle());
    }

    public void CreateProcessSession(Lifetime lifetime, int handleOwnerPid, int handle)
    {
      TrySessionAsync(lifetime, "ProcessSession", () => myEtwCollectorProtocol.StartCollectingProcesses((uint) handleOwnerPid, (uint) handle));
    }

    /// <summary>
    /// The command returns a task of the session id. At termination, StopCollecting is sent only if
    /// that task passes IsSucceededEx. A task that has not succeeded by then gets no stop.
    /// </summary>
    private void TrySessionAsync(Lifetime lifetime, string name, Func<Task<uint>> command)
    {
      Task<uint> sessionTask = null;

      lifetime.Bracket(() =>
      {
        ourLogger.Verbose($"Start {name}");
        DoCommand(() =>
        {
          sessionTask = command();
        });
      },
        () =>
        {
          // failIfCollectorStopped is false so that a termination after Stop has run logs instead
          // of throwing.
          if (sessionTask.IsSucceededEx())
          {
            ourLogger.Verbose($"Stop {name}");
            DoCommand(() =>
              {
                myEtwCollectorProtocol.StopCollecting(sessionTask.Result);
              },
              failIfCollectorStopped: false);
          }
        });
    }

    /// <summary>
    /// Synchronous variant: the id is recorded only if the command returned normally inside
    /// DoCommand.
    /// </summary>
    private void TrySession(Lifetime lifetime, string name, Func<uint> command)
    {
      uint? sessionId = null;

      lifetime.Bracket(() =>
      {
        ourLogger.Verbose($"Start {name}");
        DoCommand(() =>
        {
          sessionId = command();
        });
      },
        () =>
        {
          if (sessionId != null)
          {
            ourLogger.Verbose($"Stop {name}");
            DoCommand(() =>
              {
                myEtwCollectorProtocol.StopCollecting(sessionId.Value);
              },
              failIfCollectorStopped: false);
          }
        });
    }

    public void WriteCancelHeader(int errorCode, int targetPid, int handleOwnerPid, int handle, CollectFlags flags)
    {
      ourLogger.Trace("WriteCancelHeader");
      DoCommand(() =>
      {
        // The casts to uint wrap negatives, for example errorCode -1 becomes 4294967295.
        myEtwCollectorProtocol.WriteCancelHeaderClr((uint) errorCode, (uint) targetPid, (uint) handleOwnerPid, (uint) handle, flags);
      });
    }

    public void WriteDebuggerBreak(int pid, DateTime timestamp)
    {
      ourLogger.Verbose("WriteDebuggerBreak");
      DoCommand(() => { myEtwCollectorProtocol.WriteDebuggerBreak(pid, timestamp); });
    }

    public void WriteDebuggerContinue(int pid, DateTime timestamp)
    {
      ourLogger.Verbose("WriteDebuggerContinue");
      DoCommand(() => { myEtwCollectorProtocol.WriteDebuggerContinue(pid, timestamp); });
    }

    public void CollectCollectorLogs()
    {
      // collect logs from dpaETW host and DPA.Collector
      myEtwCollectorHost.TryCollectLogs(myCollectorPid);
    }

    private void Start(IEtwCollectorHost etwCollectorHost, CancellationToken cancellationToken, int timeout)
    {
      ourLogger.Verbose("Starting collector");

      // The host starts the collector and returns the pipe name to connect to. The timeout is
      // forwarded unchanged.
      var pipeName = etwCollectorHost.RunCollector(timeout);

      ourLogger.Verbose($"Connecting to {pipeName}");

      myPipeStream =
        new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
      // The connect attempt has its own 5 s limit, and the outer Wait allows up to 10 s. Both
      // honor the lifetime's cancellation token.
      myPipeStream.ConnectAsync((int) ourCollectorConnectionTimeout.TotalMilliseconds, cancellationToken)
        .Wait(10000, cancellationToken);
      myEtwCollectorProtocol = new EtwCollectorProtocol(myLifetime, myPipeStream);
      try
      {
        // Returns the collector pid, which every later TryCollectLogs call uses.
        myCollectorPid = myEtwCollectorProtocol.Handshake();
        // The read loop runs in the background. Its continuation only logs completion, whatever
        // the outcome.
        myEtwCollectorProtocol.StartReadAsync().ContinueWith(_ => ourLogger.Verbose("EtwCollectorProtocol processing finished"),
          TaskContinuationOptions.ExecuteSynchronously);
      }
      catch (Exception)
      {
        // The pid is not known yet at this point, so null is passed.
        etwCollectorHost.TryCollectLogs(null);
        throw;
      }

      // Failures here are only logged as warnings and do not abort the start.
      LogEx.CatchWarn(ourLogger, () =>
      {
        etwCollectorHost.TryCollectLogs(myCollectorPid);
      });

      ourLogger.Verbose("Started");
    }

    private void Stop()
    {
      ourLogger.Trace("Stop");

      var lockTaken = false;
      try
      {
        Monitor.TryEnter(myProtocolLock, ourCollectorCommandTimeout, ref lockTaken);
        if (!lockTaken)
        {
          ourLogger.Error($"DpaCollecotor protocol broken");
        }
        // The protocol is swapped to null before it is stopped, so DoCommand then treats the
        // controller as stopped. A second Stop logs and returns.
        var protocol = myEtwCollectorProtocol;
        myEtwCollectorProtocol = null;
        if (protocol == null)
        {
          ourLogger.Error($"DpaEtwController is already stopped");
          return;
        }
        try
        {
          protocol.Stop();
        }
        catch (Exception e)
        {
          // Stop errors are logged so that log collection and pipe disposal still run.
          ourLogger.Error(e);
        }

        // collect logs from dpa, dpaETW & DPA.Collector
        myEtwCollectorHost.TryCollectLogs(myCollectorPid);
        myPipeStream?.Dispose();
        myPipeStream = null;
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(myProtocolLock);
      }
    }
  }
}
