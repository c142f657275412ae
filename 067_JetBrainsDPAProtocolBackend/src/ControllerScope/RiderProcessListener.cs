/*
 * Serves the IDE's process start and attach requests by running the mediator on the sequential
 * scheduler and returning its result. It routes later process events to the listener events
 * created for that request. The events are registered under the mediator session id as the answer
 * is built, and they are dropped once the process did not start or has terminated.
 */
using System.Collections.Concurrent;
using DPA.Core.ControllerScope;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.DPA.Protocol.Backend.ControllerScope
{
  /// <summary>
  /// Answers the IDE's start and attach requests through the mediator, on the controller's
  /// sequential scheduler, and hands the IDE's reports of what became of each process to its
  /// session's listener events on that scheduler too.
  /// </summary>
  public class RiderProcessListener
  {
    /// <summary>
    /// Filled by Answer, and emptied on NotStarted or Terminated events.
    /// </summary>
    private readonly ConcurrentDictionary<long, ProcessListenerEvents> myEvents = new ConcurrentDictionary<long, ProcessListenerEvents>();

    public RiderProcessListener(SequentialScheduler scheduler, DpaRiderModel model, IRiderMediator riderMediator, Lifetime lifetime)
    {
      model.ProcessStarting.SetAsync(async (requestLifetime, start) =>
      {
        var events = new ProcessListenerEvents();
        // The mediator call runs on the scheduler under the listener's lifetime, not the
        // request's. The events are created first and handed to the mediator with the call.
        var result = await lifetime.StartAsync(scheduler, () => riderMediator.OnProcessStarting(Configuration(start.ConfigurationId, start.ConfigurationName),
          start.Debug, start.WithDebuggerChildAttach, start.ExePath,
          new StartingEnvironmentVars(start.DpaMode, start.DpaAgentEnable, start.ClrEnableProfiling, start.EnableProfiling), events, start.Pid)).ConfigureAwait(false);
        return Answer(result, events);
      });

      model.ProcessAttach.SetAsync(async (requestLifetime, attach) =>
      {
        var events = new ProcessListenerEvents();
        var result = await lifetime.StartAsync(scheduler, () => riderMediator.OnProcessAttach(Configuration(attach.ConfigurationId, attach.ConfigurationName),
          attach.Debug, attach.IsAutoAttach, attach.Pid, attach.ExePath, attach.MonitoringOnly, attach.Native, events)).ConfigureAwait(false);
        return Answer(result, events);
      });

      model.ProcessEvent.Advise(lifetime, processEvent =>
      {
        // Events for a session with no registered listener are ignored, including any that arrive
        // after its removal.
        if (!myEvents.TryGetValue(processEvent.SessionId, out var events)) return;
        scheduler.Queue(() =>
        {
          switch (processEvent.Kind)
          {
            case RiderProcessEventKind.Started:
              events.StartNotified.Fire((processEvent.Value, null));
              break;
            case RiderProcessEventKind.NotStarted:
              events.ProcessNotStarted.Fire(Unit.Instance);
              break;
            case RiderProcessEventKind.WillTerminate:
              // A nonzero value is passed on as true.
              events.ProcessWillTerminate.Fire(processEvent.Value != 0);
              break;
            case RiderProcessEventKind.Terminated:
              events.ProcessTerminated.Fire(processEvent.Value);
              break;
          }
        });
        // Once the process is gone, nothing more is reported of it.
        if (processEvent.Kind is RiderProcessEventKind.NotStarted or RiderProcessEventKind.Terminated)
          myEvents.TryRemove(processEvent.SessionId, out _);
      });
    }

    private RiderProcessResult Answer(ProcessResult result, ProcessListenerEvents events)
    {
      // Registered before the result goes back to the IDE, so process events for this session find
      // their listener; a repeated session id replaces the earlier events.
      myEvents[(long)result.MediatorSessionId] = events;
      // Without a streaming file handle, both the handle and the owner pid are sent as 0.
      return new RiderProcessResult((long)result.MediatorSessionId, result.IgnoreProfiling, (long)result.CollectorParameters.Flags,
        result.CollectorParameters.RefreshInterval, result.StreamingFileHandle?.Handle ?? 0, result.StreamingFileHandle?.OwnerPid ?? 0);
    }

    private static BuildConfigurationInfo Configuration(string id, string name) =>
      new BuildConfigurationInfo { Identity = new BuildConfigurationId(id), Name = name };
  }
}
