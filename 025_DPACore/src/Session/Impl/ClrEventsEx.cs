/*
 * Wires streams of CLR profiling events between IClrEvents instances for the span of a Lifetime.
 * The redirect methods forward selected signals from a source to a target with FlowInto, so every
 * subscription ends when the given lifetime ends. The debugger break/continue pair is forwarded on
 * its own, apart from the data events. OrderEvents puts a ClrEventsArranger between an events
 * object and a new ClrEvents, and Log subscribes trace output to most signals when verbose logging
 * is on.
 */
using System;
using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Asp;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.DataCollector.Dal.EventCounters;
using DPA.Core.DataCollector.Dal.Metrics;
using DPA.Core.DataCollector.Dal.Sampling;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.DataCollector.Dal.Win32k;
using DPA.Core.Processing;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.Session.Impl
{
  public static class ClrEventsEx
  {
    /// <summary>
    /// Forwards only the debugger break and continue signals, which the data redirect methods below
    /// never forward, so callers combine the two kinds of method as needed.
    /// </summary>
    public static void RedirectDebuggerBreakEvents(this IClrEvents source, Lifetime lifetime, IClrEvents target)
    {
      source.OnDebuggerBreak.FlowInto(lifetime, target.OnDebuggerBreak);
      source.OnDebuggerContinue.FlowInto(lifetime, target.OnDebuggerContinue);
    }

    /// <summary>
    /// The arranger is built with target as its input and the fresh ClrEvents as its output.
    /// Subscribers must attach to the returned object, because target itself is left as it was.
    /// </summary>
    public static IClrEvents OrderEvents(this IClrEvents target, Lifetime lifetime)
    {
      var orderedEvents = new ClrEvents();
      // KeepAlive holds a reference to the arranger until the lifetime ends, since nothing else in
      // this method keeps it reachable.
      lifetime.KeepAlive(new ClrEventsArranger(lifetime, target, orderedEvents));
      return orderedEvents;
    }

    /// <summary>
    /// Forwards a data signal only when the collector was asked to gather it, so the target sees no
    /// events for categories that are switched off. For example, flags holding only SqlCommand
    /// forward OnCommandExecutingWithCallstack and OnCommandExecuted, plus the three signals below
    /// that are forwarded under every flag set. Module and method load signals are not forwarded by
    /// this overload.
    /// </summary>
    public static void RedirectNoDebuggerBreakDataEvents(this IClrEvents source, Lifetime lifetime, CollectorParameters collectorParameters, IClrEvents target)
    {
      var flags = collectorParameters.Flags;

      if (flags.HasFlag(CollectFlags.AllocationSampling))
      {
        source.OnAllocationTickWithCallstack.FlowInto(lifetime, target.OnAllocationTickWithCallstack);
      }

      if (flags.HasFlag(CollectFlags.Gc))
      {
        source.OnGcStart.FlowInto(lifetime, target.OnGcStart);
        source.OnGcStop.FlowInto(lifetime, target.OnGcStop);
        source.OnGcHeapStat.FlowInto(lifetime, target.OnGcHeapStat);
      }

      // Any set bit of the AllAspFlags mask enables the shared before-event signal. For example,
      // AspHandler alone forwards both OnAspBeforeEvent and OnAfterHandlerMethod.
      if ((flags & CollectFlags.AllAspFlags) != 0)
      {
        source.OnAspBeforeEvent.FlowInto(lifetime, target.OnAspBeforeEvent);
      }

      if (flags.HasFlag(CollectFlags.AspController))
      {
        source.OnAfterControllerActionMethod.FlowInto(lifetime, target.OnAfterControllerActionMethod);
      }

      if (flags.HasFlag(CollectFlags.AspHandler))
      {
        source.OnAfterHandlerMethod.FlowInto(lifetime, target.OnAfterHandlerMethod);
      }

      if (flags.HasFlag(CollectFlags.AspViewComponent))
      {
        source.OnAfterViewComponent.FlowInto(lifetime, target.OnAfterViewComponent);
      }

      if (flags.HasFlag(CollectFlags.SqlConnection))
      {
        source.OnConnectionOpenedWithCallstack.FlowInto(lifetime, target.OnConnectionOpenedWithCallstack);
        source.OnConnectionClosed.FlowInto(lifetime, target.OnConnectionClosed);
      }

      if (flags.HasFlag(CollectFlags.SqlCommand))
      {
        source.OnCommandExecutingWithCallstack.FlowInto(lifetime, target.OnCommandExecutingWithCallstack);
        source.OnCommandExecuted.FlowInto(lifetime, target.OnCommandExecuted);
      }

      // Command errors and cancellations are forwarded even when SqlCommand is off.
      source.OnCommandError.FlowInto(lifetime, target.OnCommandError);
      source.OnCommandCanceled.FlowInto(lifetime, target.OnCommandCanceled);

      if (flags.HasFlag(CollectFlags.SqlDataReader))
      {
        source.OnCommandDataReaderDisposing.FlowInto(lifetime, target.OnCommandDataReaderDisposing);
      }

      if (flags.HasFlag(CollectFlags.DebugIpc))
      {
        source.OnDebugIpcStart.FlowInto(lifetime, target.OnDebugIpcStart);
        source.OnDebugIpcStop.FlowInto(lifetime, target.OnDebugIpcStop);
      }

      if (flags.HasFlag(CollectFlags.Win32k))
      {
        source.OnMessageCheckDelay.FlowInto(lifetime, target.OnMessageCheckDelay);
        source.OnInputProcessDelay.FlowInto(lifetime, target.OnInputProcessDelay);
      }

      if (flags.HasFlag(CollectFlags.CSwitch))
      {
        source.OnThreadReady.FlowInto(lifetime, target.OnThreadReady);
      }

      // Any one of the three sampling levels enables the sorted sampling signal.
      if (flags.HasFlag(CollectFlags.Sampling) ||
          flags.HasFlag(CollectFlags.SamplingLow) ||
          flags.HasFlag(CollectFlags.SamplingHigh))
      {
        source.OnSortedSampling.FlowInto(lifetime, target.OnSortedSampling);
      }

      // The main thread signal is forwarded regardless of flags.
      source.OnMainThread.FlowInto(lifetime, target.OnMainThread);

      // A null or empty provider list skips both counter signals. The pattern match binds the list
      // only when it is non-null.
      if (collectorParameters.EventCountersProviders is { } eventCountersProviders &&
          !eventCountersProviders.IsEmpty())
      {
        source.OnSumEventCounter.FlowInto(lifetime, target.OnSumEventCounter);
        source.OnMeanEventCounter.FlowInto(lifetime, target.OnMeanEventCounter);
      }

      // Metric signals are forwarded only when at least one metric is configured. A null or empty
      // Metrics collection forwards none of the four.
      if (collectorParameters.MetricsProviderInfo.Metrics is { } metrics &&
          !metrics.IsEmpty())
      {
        source.OnCounterRateValuePublished.FlowInto(lifetime, target.OnCounterRateValuePublished);
        source.OnGaugeValuePublished.FlowInto(lifetime, target.OnGaugeValuePublished);
        source.OnHistogramValuePublished.FlowInto(lifetime, target.OnHistogramValuePublished);
        source.OnUpDownCounterRateValuePublished.FlowInto(lifetime, target.OnUpDownCounterRateValuePublished);
      }
    }

    /// <summary>
    /// Forwards every data signal with no flag checks, including the module, method load and method
    /// offset signals that the filtered overload leaves out. SessionStarted, EventsFinished and the
    /// debugger pair are not forwarded. The call resolves to this overload because its arity
    /// differs from the filtered one (three arguments against four), so there is no ambiguity.
    /// </summary>
    public static void RedirectNoDebuggerBreakDataEvents(this ClrEvents source, Lifetime lifetime, ClrEvents target)
    {
      source.OnModuleLoad.FlowInto(lifetime, target.OnModuleLoad);
      source.OnMethodLoad.FlowInto(lifetime, target.OnMethodLoad);
      source.OnMethodOffsets.FlowInto(lifetime, target.OnMethodOffsets);

      source.OnAllocationTickWithCallstack.FlowInto(lifetime, target.OnAllocationTickWithCallstack);

      source.OnGcStart.FlowInto(lifetime, target.OnGcStart);
      source.OnGcStop.FlowInto(lifetime, target.OnGcStop);
      source.OnGcHeapStat.FlowInto(lifetime, target.OnGcHeapStat);

      source.OnSumEventCounter.FlowInto(lifetime, target.OnSumEventCounter);
      source.OnMeanEventCounter.FlowInto(lifetime, target.OnMeanEventCounter);

      source.OnCounterRateValuePublished.FlowInto(lifetime, target.OnCounterRateValuePublished);
      source.OnGaugeValuePublished.FlowInto(lifetime, target.OnGaugeValuePublished);
      source.OnHistogramValuePublished.FlowInto(lifetime, target.OnHistogramValuePublished);
      source.OnUpDownCounterRateValuePublished.FlowInto(lifetime, target.OnUpDownCounterRateValuePublished);

      source.OnConnectionOpenedWithCallstack.FlowInto(lifetime, target.OnConnectionOpenedWithCallstack);
      source.OnConnectionClosed.FlowInto(lifetime, target.OnConnectionClosed);

      source.OnCommandExecutingWithCallstack.FlowInto(lifetime, target.OnCommandExecutingWithCallstack);
      source.OnCommandExecuted.FlowInto(lifetime, target.OnCommandExecuted);
      source.OnCommandError.FlowInto(lifetime, target.OnCommandError);
      source.OnCommandCanceled.FlowInto(lifetime, target.OnCommandCanceled);
      source.OnCommandDataReaderDisposing.FlowInto(lifetime, target.OnCommandDataReaderDisposing);

      source.OnAspBeforeEvent.FlowInto(lifetime, target.OnAspBeforeEvent);
      source.OnAfterControllerActionMethod.FlowInto(lifetime, target.OnAfterControllerActionMethod);
      source.OnAfterHandlerMethod.FlowInto(lifetime, target.OnAfterHandlerMethod);
      source.OnAfterViewComponent.FlowInto(lifetime, target.OnAfterViewComponent);

      source.OnMainThread.FlowInto(lifetime, target.OnMainThread);
      source.OnSortedSampling.FlowInto(lifetime, target.OnSortedSampling);

      source.OnThreadReady.FlowInto(lifetime, target.OnThreadReady);

      source.OnDebugIpcStart.FlowInto(lifetime, target.OnDebugIpcStart);
      source.OnDebugIpcStop.FlowInto(lifetime, target.OnDebugIpcStop);

      source.OnMessageCheckDelay.FlowInto(lifetime, target.OnMessageCheckDelay);
      source.OnInputProcessDelay.FlowInto(lifetime, target.OnInputProcessDelay);
    }

    /// <summary>
    /// Traces most signals of events under a sublogger named "ClrEvents_" plus name. For example,
    /// name "raw" gives "ClrEvents_raw", so several event stages can be told apart in one log.
    /// </summary>
    public static void Log(this IClrEvents events, Lifetime lifetime, string name)
    {
      var logger = Logger.GetLogger<ClrEvents>().GetSublogger("ClrEvents_" + name);

      // When verbose logging is off for this sublogger, nothing is subscribed, so event traffic
      // costs no formatting work.
      if (!logger.IsEnabled(LoggingLevel.VERBOSE))
      {
        return;
      }

      // The first action runs now and the second runs when the lifetime terminates, marking the
      // window in which the trace lines below appear.
      lifetime.Bracket(
        () => logger.Verbose("Start logging events"),
        () => logger.Verbose("Stop logging events"));

      // The session, finish and load signals use plain Advise, and the data signals from
      // OnAllocationTickWithCallstack on use AdviseWithTimestamp. Each event is written as its
      // ToString result.
      events.SessionStarted.Advise(lifetime, a => logger.Trace(a.ToString()));
      events.EventsFinished.Advise(lifetime, _ => logger.Trace("EventsFinished"));
      events.OnModuleLoad.Advise(lifetime, a => logger.Trace(a.ToString()));
      events.OnMethodLoad.Advise(lifetime, a => logger.Trace(a.ToString()));
      events.OnMethodOffsets.Advise(lifetime, a => logger.Trace(a.ToString()));

      // Each subscription below ends together with the lifetime, the same as the start/stop
      // bracket.
      events.OnAllocationTickWithCallstack.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnGcStart.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnGcStop.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnSumEventCounter.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnMeanEventCounter.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnCounterRateValuePublished.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnGaugeValuePublished.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnHistogramValuePublished.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnUpDownCounterRateValuePublished.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnCommandExecutingWithCallstack.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnCommandExecuted.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnCommandError.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnCommandCanceled.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnConnectionOpenedWithCallstack.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnConnectionClosed.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnCommandDataReaderDisposing.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnAspBeforeEvent.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnAfterControllerActionMethod.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnAfterHandlerMethod.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnAfterViewComponent.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      // The debugger signals are logged here even though the data redirect methods never forward
      // them.
      events.OnDebuggerBreak.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnDebuggerContinue.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnMainThread.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      // OnSortedSampling uses plain Advise, like the session and load signals above, unlike its
      // neighbours.
      events.OnSortedSampling.Advise(lifetime, a => logger.Trace(a.ToString()));
      events.OnThreadReady.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      events.OnDebugIpcStart.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnDebugIpcStop.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));

      // The two delay signals are the last subscribed, and the method subscribes them in no order
      // that depends on event timing.
      events.OnMessageCheckDelay.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
      events.OnInputProcessDelay.AdviseWithTimestamp(lifetime, a => logger.Trace(a.ToString()));
    }
  }
}
