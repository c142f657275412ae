/*
 * An EventListener that captures the "Microsoft-Windows-DotNETRuntime" source when it is reported.
 * On StartListening, it enables that source at the most verbose level and the union of keywords
 * its consumers request. Each written event is then passed to every consumer in array order, and
 * any exception is logged as a warning.
 */
using System;
using System.Diagnostics.Tracing;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
  class RuntimeEventListener : EventListener
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<RuntimeEventListener>();
    private readonly IRuntimeEventConsumer[] myConsumers;
    private EventSource myRuntimeEventSource;

    public RuntimeEventListener(IRuntimeEventConsumer[] consumers) => myConsumers = consumers;

    public void StartListening()
    {
      // Returns without enabling anything when there are no consumers or the runtime source has
      // not yet been reported to OnEventSourceCreated.
      if (myConsumers == null || myConsumers.IsEmpty() || myRuntimeEventSource == null)
        return;

      // Taking the maximum picks the most verbose request; e.g. levels 4 (Informational) and 5
      // (Verbose) give Verbose.
      var eventLevel = (EventLevel) myConsumers.Select(x => (int)x.EventLevel).Max();
      var eventKeywords = myConsumers.Select(x => x.EventKeywords).Aggregate((a, b) => a | b);
      if (myRuntimeEventSource != null)
      {
        EnableEvents(myRuntimeEventSource, eventLevel, eventKeywords);
      }
    }
    
    protected override void OnEventSourceCreated(EventSource source)
    {
      if (source.Name == "Microsoft-Windows-DotNETRuntime")
        myRuntimeEventSource = source;
    }

    protected override void OnEventWritten(EventWrittenEventArgs @event)
    {
      try
      {
        // An exception from one consumer ends the loop, so the consumers after it miss that event.
        foreach (var consumer in myConsumers)
          consumer.ConsumeEvent(@event);
      }
      catch (Exception e)
      {
        ourLogger.Warn(e);
      }
    }
  }
}
