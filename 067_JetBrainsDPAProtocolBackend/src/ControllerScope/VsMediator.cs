/*
 * Starts monitoring sessions for processes launched elsewhere, each bound to a lifetime nested in
 * the mediator's that ends when the process does. StartVsSession ends that lifetime through a
 * watchdog on the process id and does not wait for the session to start. StartMelbeTraSessionAsync
 * ends it when the given property turns true, and returns the start task.
 */
using System;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using DPA.Core.Model;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl.ProcessTree;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  /// <summary>
  /// Mediates the processes that another IDE's debugger started: their session lasts while the
  /// process runs, which is watched by its id, or until the IDE reports it exited.
  /// </summary>
  public class VsMediator : ProtocolMediator
  {
    public VsMediator(IProcessorFacadeProvider[] providers, Func<MediatorSessionId> newSessionId, ISessionSignals sessionSignals, Lifetime lifetime)
      : base(providers, newSessionId, sessionSignals, lifetime)
    {
    }

    public void StartVsSession(VsSessionStart start)
    {
      var processLifetime = Lifetime.CreateNested();
      // The nested lifetime's Terminate is the watchdog's callback, so the session's process
      // lifetime ends through it.
      ProcessWatchdog.StartWatchdogForPid(start.ProcessStartInfo.ProcessId, processLifetime.Lifetime, null, processLifetime.Terminate);
      // The continuation reads the exception of a failed start so that it is observed; the start
      // task itself is not awaited.
      StartSession(Args(start.ConfigurationInfo, start.ProcessStartInfo, start.UnderDebug),
        new ProcessLifetime(processLifetime.Lifetime, start.ProcessStartInfo)).ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
    }

    public Task<ProcessResult> StartMelbeTraSessionAsync(BuildConfigurationInfo configurationInfo, ProcessStartInfo processStartInfo,
      IReadonlyProperty<bool> processExited)
    {
      var processLifetime = Lifetime.CreateNested();
      processExited.Advise(processLifetime.Lifetime, exited =>
      {
        // Only a change to true ends the session; false values are ignored.
        if (exited) processLifetime.Terminate();
      });
      return StartSession(Args(configurationInfo, processStartInfo, false), new ProcessLifetime(processLifetime.Lifetime, processStartInfo));
    }

    private static IProcessorFacade.SessionStartingArgs Args(BuildConfigurationInfo configuration, ProcessStartInfo process, bool underDebug) =>
      new IProcessorFacade.SessionStartingArgs(configuration, underDebug, false, false, false,
        new IProcessorFacade.SessionProcessInfo(process.ProcessId, process.ImageName));
  }
}
