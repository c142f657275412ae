/*
 * Measures how long each step of a web request took and reports the slow ones. AspExecutingMap
 * listens to the before events and keeps a stack of their timestamps per trace identifier. Each
 * AspDurationEventHandler listens to one kind of after event, pops the latest start of the same
 * request and converts the tick difference to a time. When that time exceeds the threshold, it
 * adds an issue spanning start to end on the resolved method. A before event must arrive ahead of
 * the after event it pairs with; otherwise the after event finds no start and is dropped.
 */
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal;
using DPA.Core.Session;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers.Asp
{
  /// <summary>
  /// The steps of the web requests that are running: each step's start, by the request's trace
  /// identifier. Steps nest (a view component inside an action), so the step an end event closes
  /// is the latest one started for its request.
  /// </summary>
  public class AspExecutingMap
  {
    /// <summary>
    /// Keyed by trace identifier; each stack holds the starts of the steps still open in that
    /// request, with the innermost on top. Empty stacks are removed, so a key exists only while
    /// some step of its request is open.
    /// </summary>
    private readonly Dictionary<string, Stack<ulong>> myStarts = new Dictionary<string, Stack<ulong>>();

    public AspExecutingMap(IClrEvents clrEvents, Lifetime lifetime)
    {
      clrEvents.OnAspBeforeEvent.AdviseWithTimestamp(lifetime, before =>
      {
        // The same lock guards TryTakeStart, so a push and a pop on the same stack never
        // interleave.
        lock (myStarts)
        {
          if (!myStarts.TryGetValue(before.Event.TraceIdentifier, out var starts))
            myStarts[before.Event.TraceIdentifier] = starts = new Stack<ulong>();
          starts.Push(before.Timestamp);
        }
      });
    }

    /// <summary>Takes the start of the request's latest step; false when no step of it is running.</summary>
    public bool TryTakeStart(string traceIdentifier, out ulong start)
    {
      lock (myStarts)
      {
        // The out value is 0 whenever false is returned.
        start = 0;
        if (!myStarts.TryGetValue(traceIdentifier, out var starts) || starts.Count == 0) return false;
        start = starts.Pop();
        // Removing the emptied stack keeps finished requests from piling up in the dictionary; a
        // later step with the same identifier simply creates a new stack.
        if (starts.Count == 0) myStarts.Remove(traceIdentifier);
        return true;
      }
    }
  }

  /// <summary>
  /// Reports the steps of web requests of one kind (controller actions, handlers, view components)
  /// that took longer than their threshold, as issues on the step's method.
  /// </summary>
  public abstract class AspDurationEventHandler<TAfter>
  {
    private readonly IMonitoringSessionDataContainer mySessionDataContainer;
    private readonly ClrSessionTickCalculator myTickCalculator;
    private readonly AspExecutingMap myExecutingMap;
    private readonly Core.Session.Metadata.ICallTree myCallTree;
    private readonly Core.Session.Metadata.ISessionMetadata mySessionMetadata;
    private readonly JetBrains.Collections.Viewable.IReadonlyProperty<TimeSpan> myThreshold;
    private readonly Issues.MonitoringDataKind myKind;

    protected AspDurationEventHandler(IMonitoringSessionDataContainer sessionDataContainer, ClrSessionTickCalculator tickCalculator,
      AspExecutingMap executingMap, Core.Session.Metadata.ICallTree callTree, Core.Session.Metadata.ISessionMetadata sessionMetadata,
      JetBrains.Collections.Viewable.IReadonlyProperty<TimeSpan> threshold, Issues.MonitoringDataKind kind,
      ISignalWithTimestamp<TAfter> afterEvents, Lifetime lifetime)
    {
      mySessionDataContainer = sessionDataContainer;
      myTickCalculator = tickCalculator;
      myExecutingMap = executingMap;
      myCallTree = callTree;
      mySessionMetadata = sessionMetadata;
      myThreshold = threshold;
      myKind = kind;
      afterEvents.AdviseWithTimestamp(lifetime, OnAfter);
    }

    /// <summary>
    /// Gives the request and the step's method, as module version id and metadata token, taken from
    /// one after event.
    /// </summary>
    protected abstract (string TraceIdentifier, Guid Mvid, int Token) Describe(TAfter after);

    private void OnAfter(EventWithTimestamp<TAfter> after)
    {
      var (traceIdentifier, mvid, token) = Describe(after.Event);
      // An after event with no open step is ignored. The timestamp check also keeps the unsigned
      // subtraction below from wrapping to a huge value when the end comes before the start. The
      // popped start is the latest of the request, whatever kind of step began it.
      if (!myExecutingMap.TryTakeStart(traceIdentifier, out var start) || after.Timestamp < start) return;
      // For example, a start at 1000 and an end at 5000 give 4000 ticks, which the calculator
      // turns into a TimeSpan. The threshold is read on each event, so a changed setting applies
      // to the steps that end after the change.
      var duration = myTickCalculator.ToTimeSpan(after.Timestamp - start);
      if (duration <= myThreshold.Value) return;

      // The method stays null when the token does not resolve or its stack trace has no frames;
      // the issue is still added, only without method details.
      Core.Model.Method method = null;
      if (myCallTree.TryResolveByMethodToken(mvid, new JetBrains.Metadata.Access.MetadataToken((uint)token), out var methodIndex))
      {
        var frames = myCallTree.ResolveStackTraceByMethodIndex(methodIndex).StackFrames;
        if (frames.Length > 0) method = mySessionMetadata.GetNonPersistedStackFrame(frames[0]).Method;
      }
      var payload = new Issues.IssuePayload(myKind, false, durationMetric: duration, methodDetails: method);
      mySessionDataContainer.AddIssue(myKind, myTickCalculator.ToDateTime(start), myTickCalculator.ToDateTime(after.Timestamp), payload);
    }
  }

  public class AspControllerActionEventHandler : AspDurationEventHandler<Core.DataCollector.Dal.Asp.AfterControllerActionMethod>
  {
    public AspControllerActionEventHandler(IMonitoringSessionDataContainer sessionDataContainer, ClrSessionTickCalculator tickCalculator,
      AspExecutingMap executingMap, Core.Session.Metadata.ICallTree callTree, Core.Session.Metadata.ISessionMetadata sessionMetadata,
      Core.Settings.IMonitoringSharedSettings settings, IClrEvents clrEvents, Lifetime lifetime)
      : base(sessionDataContainer, tickCalculator, executingMap, callTree, sessionMetadata, settings.AspControllerActionDurationInspectionThreshold,
        Issues.MonitoringDataKind.AspControllerActionDuration, clrEvents.OnAfterControllerActionMethod, lifetime)
    {
    }

    protected override (string TraceIdentifier, Guid Mvid, int Token) Describe(Core.DataCollector.Dal.Asp.AfterControllerActionMethod after) =>
      (after.TraceIdentifier, after.Mvid, after.Token);
  }

  public class AspHandlerEventHandler : AspDurationEventHandler<Core.DataCollector.Dal.Asp.AfterHandlerMethod>
  {
    public AspHandlerEventHandler(IMonitoringSessionDataContainer sessionDataContainer, ClrSessionTickCalculator tickCalculator,
      AspExecutingMap executingMap, Core.Session.Metadata.ICallTree callTree, Core.Session.Metadata.ISessionMetadata sessionMetadata,
      Core.Settings.IMonitoringSharedSettings settings, IClrEvents clrEvents, Lifetime lifetime)
      : base(sessionDataContainer, tickCalculator, executingMap, callTree, sessionMetadata, settings.AspHandlerDurationInspectionThreshold,
        Issues.MonitoringDataKind.AspHandlerDuration, clrEvents.OnAfterHandlerMethod, lifetime)
    {
    }

    protected override (string TraceIdentifier, Guid Mvid, int Token) Describe(Core.DataCollector.Dal.Asp.AfterHandlerMethod after) =>
      (after.TraceIdentifier, after.Mvid, after.Token);
  }

  public class AspViewComponentEventHandler : AspDurationEventHandler<Core.DataCollector.Dal.Asp.AfterViewComponent>
  {
    public AspViewComponentEventHandler(IMonitoringSessionDataContainer sessionDataContainer, ClrSessionTickCalculator tickCalculator,
      AspExecutingMap executingMap, Core.Session.Metadata.ICallTree callTree, Core.Session.Metadata.ISessionMetadata sessionMetadata,
      Core.Settings.IMonitoringSharedSettings settings, IClrEvents clrEvents, Lifetime lifetime)
      : base(sessionDataContainer, tickCalculator, executingMap, callTree, sessionMetadata, settings.AspViewComponentDurationInspectionThreshold,
        Issues.MonitoringDataKind.AspViewComponentDuration, clrEvents.OnAfterViewComponent, lifetime)
    {
    }

    protected override (string TraceIdentifier, Guid Mvid, int Token) Describe(Core.DataCollector.Dal.Asp.AfterViewComponent after) =>
      (after.TraceIdentifier, after.Mvid, after.Token);
  }
}
