/*
 * Turns each System.Runtime "exception-count" sum counter report into an Exception event in the
 * monitoring session, for as long as the lifetime lasts.
 */
using System;
using DPA.Core.DataCollector.Dal.EventCounters;
using DPA.Core.Session;
using DPA.Monitoring.Services.Issues;
using JetBrains.Annotations;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.EventHandlers
{
  public class ExceptionEventHandler
  {
        public ExceptionEventHandler(IMonitoringSessionDataContainer sessionDataContainer, 
                                     IClrEvents clrEvents, 
                                     ClrSessionTickCalculator sessionTickCalculator, 
                                     Lifetime lifetime)
        {
        clrEvents.OnSumEventCounter.AdviseWithTimestamp(lifetime, counter =>
        {
            if (counter.Event.Name == "exception-count" && counter.Event.ProviderName == "System.Runtime")
            {
                // The same converted timestamp is passed as both start and end, so each report
                // becomes a zero-length event.
                sessionDataContainer.AddEvent(MonitoringDataKind.Exception, sessionTickCalculator.ToDateTime(counter.Timestamp), sessionTickCalculator.ToDateTime(counter.Timestamp));
            }
        });
        }
  }
}
