/*
 * Copies the monitoring service's counter protocol session settings into the protocol solution's
 * matching property. The copy runs for as long as the given lifetime lasts, so later changes on
 * the backend side keep reaching the protocol model.
 */
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
    [UsedImplicitly]
    public class FrontendMonitoringSettingsServiceStub
    {
        public FrontendMonitoringSettingsServiceStub(
            IMonitoringSettingsService monitoringSettingsService,
            DpaProtocolSolution solution,
            Lifetime lifetime
        )
        {
            // The flow goes one way only, from the service to the solution model; values set on
            // the protocol side are not pushed back into the service.
            monitoringSettingsService.CounterProtocolSessionSettings.FlowInto(
                lifetime,
                solution.CounterProtocolSessionSettings
            );
        }
    }
}
