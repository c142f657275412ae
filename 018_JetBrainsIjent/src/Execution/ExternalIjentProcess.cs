/*
 * Represents a process running on the remote side, addressed by the protocol id the remote side
 * returned when it created it. One nested lifetime ties the parts together: both output channels
 * are bound to it, Start registers the process under it, and it is terminated either by OnExited
 * or by Dispose. WaitForExit blocks until that termination. Output is delivered only after a
 * processor is set with SubscribeProcessingOutput and the channel is started with
 * StartProcessingOutput (and likewise for error output).
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Collections.Synchronized;
using JetBrains.Ijent.Execution.Output;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.Execution;

internal class ExternalIjentProcess : IExternalProcess
{
  /// <summary>
  /// The exit code is kept boxed so that null means the process is still running. It is volatile so
  /// that HasExited and ExitCode on other threads see the value written by OnExited.
  /// </summary>
  private volatile object myExitStatus;

  ///<summary> Each process registers this listeners. Do NOT make setter </summary>
  private readonly IjentProcessOutput myStdOut;

  ///<summary> Each process registers this listeners. Do NOT make setter </summary>
  private readonly IjentProcessOutput myStdErr;

  private readonly InteractionContextModel myModel;

  private readonly IJentProcesses myProcesses;
  private readonly IjentOutputs myOutputs;

  private readonly LifetimeDefinition myLifetimeDef;

  public ExternalIjentProcess(
    int protocolId,
    InteractionContextModel model,
    IJentProcesses processes,
    IjentOutputs outputs)
  {
    ProtocolId = protocolId;
    myLifetimeDef = Lifetime.Eternal.CreateNested();
    myModel = model;
    myProcesses = processes;
    myOutputs = outputs;

    myStdOut = new IjentProcessOutput(myLifetimeDef.Lifetime, protocolId, RdOutputChannelType.Out, model);
    myStdErr = new IjentProcessOutput(myLifetimeDef.Lifetime, protocolId, RdOutputChannelType.Error, model);
  }

  private Lifetime Lifetime => myLifetimeDef.Lifetime;
  private readonly SynchronizedList<Action> myExitedListeners = new ();

  public bool HasExited => myExitStatus != null;

  public int Id { get; private set; }

  public int ExitCode
  {
    get
    {
      if (myExitStatus == null)
        throw new InvalidOperationException("Process has not finished");
      // Unboxes the int that OnExited stored.
      return Convert.ToInt32(myExitStatus);
    }
  }

  internal int ProtocolId { get; }

  public void OnExited(int exitCode)
  {
    // The status is stored before the listeners run, so a listener can already read HasExited and
    // ExitCode.
    myExitStatus = exitCode;

    foreach (var listener in myExitedListeners)
      listener();

    // Terminating last releases any WaitForExit callers and ends the output channels and the
    // registration made in Start.
    myLifetimeDef.Terminate();
  }

  public void Kill()
  {
    // Only sends the kill request and blocks with no timeout until the remote call completes. The
    // exit itself is reported later through OnExited.
    RdCallEx.SyncInterruptible(myModel.KillProcess, ProtocolId, TimeSpan.MaxValue, ExchangeMoments.None);
  }

  public bool WaitForExit(int timeout)
  {
    if (HasExited)
      return true;

    var lifetime = myLifetimeDef.Lifetime;
    var manualEvent = new AutoResetEvent(false);
    // Checking and subscribing under the cookie means a termination that happens in between cannot
    // be missed. If the lifetime has already ended, from an exit or from Dispose, the wait counts
    // as finished.
    using (var cookie = lifetime.UsingExecuteIfAlive())
    {
      if (!cookie.Succeed) return true;
      lifetime.OnTermination(() => manualEvent.Set());
    }

    // A timeout of -1 waits without limit. This is how the parameterless overload blocks until
    // exit.
    return manualEvent.WaitOne(timeout);
  }

  public void WaitForExit()
  {
    WaitForExit(-1);
  }

  public void SubscribeProcessingOutput(Action<string> stdOutProcessor)
  {
    myStdOut.SetProcessor(stdOutProcessor);
  }

  public void SubscribeProcessingErrorOutput(Action<string> stdErrProcessor)
  {
    myStdErr.SetProcessor(stdErrProcessor);
  }

  public void StartProcessingOutput()
  {
    myStdOut.Initialize();
    myOutputs.Register(myStdOut.Lifetime, myStdOut);
  }

  public void StartProcessingErrorOutput()
  {
    myStdErr.Initialize();
    myOutputs.Register(myStdErr.Lifetime, myStdErr);
  }

  public void Start()
  {
    try
    {
      Id = myProcesses.RegisterProcess(Lifetime, this);
    }
    catch (Exception)
    {
      // A failed registration terminates the lifetime so the output channels do not stay alive;
      // the exception is then rethrown to the caller.
      Dispose();
      throw;
    }
  }

  public void AddExitListener(Action a)
  {
    myExitedListeners.Add(a);
  }

  public void CancelOutputRead()
  {
    myStdOut.Cancel();
  }

  public void CancelErrorRead()
  {
    myStdErr.Cancel();
  }

  public void Dispose()
  {
    myLifetimeDef.Terminate();
  }
}
