/*
 * Bridges the Rider protocol model to the controller's mediator for two requests: starting a
 * process under analysis and attaching to one already running. Each handler makes a fresh
 * ProcessListenerEvents, asks the mediator on the sequential scheduler for session parameters, and
 * packs them into a ProcessResult for the frontend. It then forwards lifecycle signals from that
 * result back into the events object. Every forwarded signal is queued on the same scheduler, so
 * mediator-side handlers run there. Subscriptions are bound to the request lifetime, while the
 * mediator call is bound to the listener's own lifetime.
 */
using System;
using System.Threading.Tasks;
using DPA.Core.ControllerScope;
using JetBrains.Annotations;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;
using ProcessResult = JetBrains.Rider.Model.ProcessResult;
using Unit = JetBrains.Core.Unit;

namespace JetBrains.DPA.Ide.Rider.ControllerScope
{
  using Lifetimes;
  using Core;
  using global::DPA.Core.Model;
  using Core.IdeEvents;
  using global::DPA.Core.Model.Id;

  public class RiderProcessListener
  {
    public RiderProcessListener(SequentialScheduler scheduler, DpaModel dpaModel,
      IRiderMediator riderMediator, Lifetime lifetime)
    {
      // SetAsync installs the handler that answers each ProcessStarting call; requestLifetime
      // bounds the subscriptions made below.
      dpaModel.ProcessStarting.SetAsync(
        async (requestLifetime, args) =>
        {
          var processListenerEvents = new ProcessListenerEvents();
          // The mediator call is queued on the scheduler under the component lifetime, not
          // requestLifetime. ConfigureAwait(false) lets the rest of the handler continue on
          // whatever thread completes the task.
          var processResult = await lifetime.StartAsync(scheduler,
              () => riderMediator.OnProcessStarting(BuildConfigurationInfo(args.BuildConfigurationId), args.Debug,
                args.ExePath,
                new StartingEnvironmentVars(args.Env.DpaMode, args.Env.DpaAgentEnable, args.Env.ClrEnableProfiling,
                  args.Env.EnableProfiling), processListenerEvents))
            .ConfigureAwait(false);

          var processListener = new ProcessResult(
            processResult.CollectorParameters.IsEmpty ? SessionResult.EmptyConfig : SessionResult.Success ,
            processResult.MediatorSessionId,
            processResult.CollectorParameters.ToCollectorSessionArgs(),
            processResult.StreamingFileHandle?.Handle ?? 0, processResult.StreamingFileHandle?.OwnerPid ?? 0, processResult.DetachEventName,
            processResult.IgnoreProfiling);

          // Subscribing on the result's listener before returning it lets frontend events reach
          // processListenerEvents; each one is queued on the scheduler instead of being fired on
          // the calling thread.
          processListener.ProcessListener.StartNotified.Advise(requestLifetime,
            pid => { scheduler.Queue(() => { processListenerEvents.StartNotified.Fire(pid); }); });
          processListener.ProcessListener.ProcessNotStarted.Advise(requestLifetime,
            _ =>
            {
              // The local function does the same as the lambdas around it: it fires the event with
              // the Unit payload once the scheduler runs it.
              void SetProcessNotStartedEvent()
              {
                processListenerEvents.ProcessNotStarted.Fire(Unit.Instance);
              }

              scheduler.Queue(SetProcessNotStartedEvent);
            });
          processListener.ProcessListener.ProcessWillTerminate.Advise(requestLifetime,
            willBeDestroyed =>
            {
              scheduler.Queue(() => { processListenerEvents.ProcessWillTerminate.Fire(willBeDestroyed); });
            });
          processListener.ProcessListener.ProcessTerminated.Advise(requestLifetime, exitCode =>
          {
            scheduler.Queue(() => { processListenerEvents.ProcessTerminated.Fire(exitCode); });
          });

          return processListener;
        }
      );

      // Attach differs from start: it passes the target pid and the monitoring flag, sends no
      // environment variables, and forwards only the two termination signals.
      dpaModel.ProcessAttach.SetAsync(
        async (requestLifetime, args) =>
        {
          var processListenerEvents = new ProcessListenerEvents();
          var processResult = await lifetime.StartAsync(scheduler,
            () => riderMediator.OnProcessAttach(BuildConfigurationInfo(args.BuildConfigurationId), args.Debug,
              args.Pid, args.ExePath, args.Monitoring, processListenerEvents)).ConfigureAwait(false);
          var processListener = new ProcessResult(
            processResult.CollectorParameters.IsEmpty ? SessionResult.EmptyConfig : SessionResult.Success,
            processResult.MediatorSessionId,
            processResult.CollectorParameters.ToCollectorSessionArgs(),
            processResult.StreamingFileHandle?.Handle ?? 0, processResult.StreamingFileHandle?.OwnerPid ?? 0, processResult.DetachEventName,
            processResult.IgnoreProfiling);

          processListener.ProcessListener.ProcessWillTerminate.Advise(requestLifetime,
            willBeDestroyed =>
            {
              scheduler.Queue(() => { processListenerEvents.ProcessWillTerminate.Fire(willBeDestroyed); });
            });
          processListener.ProcessListener.ProcessTerminated.Advise(requestLifetime, exitCode =>
          {
            scheduler.Queue(() => { processListenerEvents.ProcessTerminated.Fire(exitCode); });
          });

          return processListener;
        }
      );
    }

    /// <summary>
    /// Builds a BuildConfigurationInfo whose identity is the uid of the solution configuration
    /// derived from the frontend value, and whose name comes from CreateName on that same value.
    /// </summary>
    private static BuildConfigurationInfo BuildConfigurationInfo([CanBeNull] RdConfigurationAndPlatform
      rdConfigurationAndPlatform)
    {
      var uid = rdConfigurationAndPlatform.CreateSolutionConfigurationAndPlatform().Uid;
      var info = new BuildConfigurationInfo
      {
        Identity = new BuildConfigurationId(uid),
        Name = rdConfigurationAndPlatform.CreateName()
      };
      return info;
    }
  }
}
