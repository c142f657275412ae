/*
 * While the lifetime lives, binds the protocol solution's VS and MelbeTra session calls to work on
 * the VsMediator, queued through a sequential scheduler. When the lifetime ends, the calls are
 * rebound to handlers that throw. Starting a MelbeTra session creates, or reuses, a boolean
 * property keyed by process id and creation time, and hands it to the mediator. Stopping the
 * session sets that property to true and drops the entry.
 */
using System.Collections.Generic;
using DPA.Core.Processing.Impl.ProcessTree;
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  public class VsProcessListener
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<VsProcessListener>();

    /// <summary>
    /// Keys are compared with ProcessExitInfo.Comparer. An entry is added when a session starts and
    /// removed when it stops, and a stop with no entry only logs a warning.
    /// </summary>
    private readonly Dictionary<ProcessExitInfo, ViewableProperty<bool>> myProcessExitedProperties =
      new Dictionary<ProcessExitInfo, ViewableProperty<bool>>(ProcessExitInfo.Comparer)
      ;

    public VsProcessListener([NotNull] ISolutionStatistics solutionStatistics,
      [NotNull] SequentialScheduler mediatorScheduler, [NotNull] DpaProtocolSolution solution,
      [NotNull] VsMediator vsMediator, Lifetime lifetime)
    {
      lifetime.Bracket(() =>
      {
        solution.StartVsSession.SetAsync((lt, vsSessionStart) =>
        {
          // The call returns a completed task at once, so the caller does not wait for the
          // mediator to start the VS session.
          mediatorScheduler.Queue(() => { vsMediator.StartVsSession(vsSessionStart); });
          return System.Threading.Tasks.Task.FromResult(JetBrains.Core.Unit.Instance);
        });
        solution.StopMelbeTraSession.SetSync(exitInfo =>
        {
          if (myProcessExitedProperties.TryGetValue(exitInfo, out var exitProperty))
          {
            // The value is set on the mediator scheduler to keep it in order with the queued
            // mediator work. The entry is removed right away, so a second stop for the same
            // process only logs a warning.
            mediatorScheduler.Queue(() => { exitProperty.Value = true; });
            myProcessExitedProperties.Remove(exitInfo);
          }
          else
          {
            ourLogger.Warn($"Exit property for the process {exitInfo.ProcessId} is not registered");
          }

          return JetBrains.Core.Unit.Instance;
        });
        solution.StartMelbeTraSession.SetAsync(async (lt, melbetraSessionStart) =>
        {
          var processExitedProperty = new ViewableProperty<bool>();
          var processExitInfo = new ProcessExitInfo(melbetraSessionStart.ProcessStartInfo.ProcessId,
            melbetraSessionStart.ProcessStartInfo.CreationTime);
          // A repeated start with the same process id and creation time reuses the stored
          // property, so one stop signals both sessions.
          if (!myProcessExitedProperties.TryAdd(processExitInfo, processExitedProperty))
            processExitedProperty = myProcessExitedProperties[processExitInfo];
          // This handler awaits the mediator call, which runs on the scheduler under the call's
          // lifetime lt, so the reply is sent only after the mediator has finished.
          await lt.StartAsync(mediatorScheduler,
            () =>
            {
              return vsMediator.StartMelbeTraSessionAsync(melbetraSessionStart.ConfigurationInfo,
                melbetraSessionStart.ProcessStartInfo, processExitedProperty);
            });
          return JetBrains.Core.Unit.Instance;
        });
      }, () =>
      {
        // After termination, each of the three calls fails with ApplicationException.
        solution.StartVsSession.SetAsync((_, _) => throw new System.ApplicationException("No ProtocolMediator"));
        solution.StartMelbeTraSession.SetAsync((_, _) => throw new System.ApplicationException("No ProtocolMediator"));
        solution.StopMelbeTraSession.SetAsync((_, _) => throw new System.ApplicationException("No ProtocolMediator"));
      });
    }
  }
}
