/*
 * Bridges a CLR data provider to one protocol session. The session header fills in the process id
 * and marks the session attached. The session is marked finished when streaming ends or the
 * lifetime terminates. Once raw CLR events are available, it forwards message-check delays,
 * allocation ticks, heap statistics, GC start and stop, exception counts and other counters onto
 * the session's signals. Every subscription uses the constructor's lifetime, so all of them stop
 * together when it ends.
 */
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Collections.Viewable;
using global::DPA.Core.DataCollector;
using global::DPA.Core.DataCollector.Dal.Clr;
using global::DPA.Core.DataCollector.Dal.Win32k;
using global::DPA.Core.DataCollector.Dal.EventCounters;
using global::DPA.Core.Session;
using global::DPA.Monitoring.Counters;
using global::DPA.Monitoring.Services;
using global::DPA.Monitoring.Services.EventHandlers;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
  public class MonitoringToolSession : IMonitoringToolSession
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<MonitoringToolSession>();

    public MonitoringToolSession(Lifetime lifetime, ProtocolSession dpaSession, IClrDataProvider clrDataProvider,
      IMonitoringSettingsService monitoringSettingsService)
    {
      clrDataProvider.SessionHeader.AdviseNotNull(lifetime, header =>
      {
        // A process id already set on the session is kept, and the header's id only fills an empty
        // value.
        if (!dpaSession.Pid.HasValue())
        {
          dpaSession.Pid.SetValue(header.ProcessId);
        }
        // Attachment is signalled only once a non-null header arrives.
        dpaSession.IsAttached.SetValue(true);
      });
      clrDataProvider.StreamingFinished.Advise(lifetime, _ => dpaSession.IsFinished.SetValue(true));
      // Termination also sets IsFinished, so the session still ends finished if the provider never
      // reports that streaming is done.
      lifetime.TryOnTermination(() => dpaSession.IsFinished.SetValue(true));
      
      // The handlers below are attached only when a non-null event source is supplied, and they
      // are bound to the outer lifetime.
      clrDataProvider.RawClrEvents.AdviseNotNull(lifetime, (clrEvents) =>
      {
        clrEvents.OnMessageCheckDelay.Advise(lifetime, (delay) =>
        {
          // The delay is narrowed to int milliseconds before it is sent.
          dpaSession.OnMessageCheckDelay.Fire(new MessageCheckDelay(delay.QpcTimestamp, (int)delay.DelayTimeMs));
        });

        clrEvents.OnCompoundAllocationTick.Advise(lifetime, (allocation =>
        {
          // Only the LOH allocation kind maps to Large, and every other kind is reported as Small.
          dpaSession.OnHeapAllocation.Fire(new HeapAllocation(
            allocation.AllocationTick.QpcTimestamp,
            allocation.AllocationTick.ClrInstanceId,
            (ulong)allocation.AllocationTick.AllocationAmount,
            allocation.AllocationTick.AllocationKind == AllocationTick.LohAllocationKind
              ? AllocationKind.Large
              : AllocationKind.Small));
        }));

        clrEvents.OnGcHeapStat.Advise(lifetime, gcHeapStat =>
        {
          ourLogger.Info($"gcHeapStat ClrInstanceId:{gcHeapStat.ClrInstanceId} QpcTimestamp:{gcHeapStat.QpcTimestamp} Gen0Size:{gcHeapStat.Gen0Size} Gen1Size:{gcHeapStat.Gen1Size} Gen2Size:{gcHeapStat.Gen2Size} LohSize:{gcHeapStat.LohSize} PohSize:{gcHeapStat.PohSize}");
          
          var heapStat = new HeapStat(gcHeapStat.QpcTimestamp, gcHeapStat.ClrInstanceId,
            gcHeapStat.Gen0Size, gcHeapStat.Gen1Size, gcHeapStat.Gen2Size, gcHeapStat.LohSize, gcHeapStat.PohSize);
          dpaSession.OnHeapStat.Fire(heapStat);
        });

        clrEvents.OnGcStart.Advise(lifetime, gcStart =>
        {
          dpaSession.OnGcEvent.Fire(new GcEvent(gcStart.QpcTimestamp, GcEventType.GcStarted));
        });

        clrEvents.OnGcStop.Advise(lifetime, gcStop =>
        {
          dpaSession.OnGcEvent.Fire(new GcEvent(gcStop.QpcTimestamp, GcEventType.GcFinished));
        });

        // Merge in counter data.
        clrEvents.OnSumEventCounter.AdviseWithTimestamp(lifetime, (counter) =>
        {
          // Get Exception counter object.
          if (counter.Event.Name == "exception-count" && counter.Event.ProviderName == "System.Runtime")
          {
            // Only the exception-count counter from the System.Runtime provider becomes an
            // exception event, and its Increment is passed on as the count.
            dpaSession.OnException.Fire(new ExceptionEvent(counter.Timestamp, (ulong)counter.Event.Increment));
          }
        });

        // Counter settings are read once here, so the handler keeps the configuration that was
        // current when the events arrived.
        var counterProducerConfiguration = new CounterProducerConfiguration(monitoringSettingsService.CounterProtocolSessionSettings.Value);
        var counterEventHandler = new CounterEventHandler(lifetime, dpaSession.OnCounter, counterProducerConfiguration);
        counterEventHandler.Subscribe(clrEvents);
        // Keeping the handler alive with the lifetime holds a reference to it for as long as its
        // subscriptions run.
        lifetime.KeepAlive(counterEventHandler);
      });
    }
  }
}
