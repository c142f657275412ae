/*
 * Links monitoring settings to the protocol solution model, so values set there reach the frontend
 * and some edits made on the model come back. The constructor does all the wiring under the given
 * lifetime. The start mode is passed through the backend protocol scheduler, while most properties
 * flow one way from settings into the model. Several thresholds and hidden flags also get a
 * reverse subscription that writes the model's new value back into settings inside a main read
 * action. When the lifetime ends, the model's start mode is set to Stop.
 */
using DPA.Core.DataCollector;
using DPA.Core.Processing.Impl;
using DPA.Core.Settings;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Core.Monitoring
{
    /// <summary>
    /// The attribute keeps code analysis from reporting the class as unused, since nothing in this
    /// file constructs it.
    /// </summary>
    [UsedImplicitly]
    public class FrontendMonitoringSharedSettingsStub
    {
        /// <summary>
        /// This static logger is shared by all instances and records only verbose traces of start
        /// mode handling.
        /// </summary>
        private static readonly ILogger ourLogger = Logger.GetLogger<FrontendMonitoringSharedSettingsStub>();

        /// <summary>
        /// Every subscription is bound to lifetime, so all of them end together when it terminates.
        /// No fields are stored, and the object's whole effect lies in these subscriptions.
        /// </summary>
        public FrontendMonitoringSharedSettingsStub(IMonitoringSharedSettings monitoringSharedSettings, DpaProtocolSolution solution,
                                                    DpaBackendProtocolScheduler scheduler, Lifetime lifetime)
        {
            // On termination the model's start mode is written directly rather than through the
            // scheduler, so the frontend sees Stop once this scope ends.
            lifetime.OnTermination(() =>
            {
                ourLogger.Verbose("Monitroing disable by lifetime");
                solution.StartMode.Value = ProtocolMonitoringStartMode.Stop;
            });
            // Each start mode value is queued on the scheduler instead of being written to the
            // model at once, so the model write runs from the scheduler's queue.
            monitoringSharedSettings.StartMode.Advise(lifetime, startMode =>
            {
                ourLogger.Verbose($"Schedule StartMode: {startMode}");
                // Each queued action captures startMode, so it applies the value it was scheduled
                // with even if the setting has changed again since.
                scheduler.Queue(() =>
                {
                    ourLogger.Verbose($"Apply StartMode: {startMode}");
                    // The cast converts by numeric value. A settings member with no matching
                    // protocol member would pass through as an unnamed numeric value.
                    solution.StartMode.Value = (ProtocolMonitoringStartMode)startMode;
                });
            });

            // FlowInto copies the current value into the model and keeps copying later changes
            // while lifetime lives. Edits made on the model do not come back through this call.
            monitoringSharedSettings.RefreshInterval.FlowInto(lifetime, solution.RefreshInterval);
            monitoringSharedSettings.MetricsProviderInfo.FlowInto(lifetime, solution.MetricsProviderInfo);
            monitoringSharedSettings.EventCountersProviders.FlowInto(lifetime, solution.EventCountersProviders);
            monitoringSharedSettings.IsEnabledKernelProvider.FlowInto(lifetime, solution.IsEnabledKernelProvider);
            monitoringSharedSettings.IsEnabledPerformanceHotspotInspection.FlowInto(lifetime, solution.IsEnabledPerformanceHotspotInspection);
            monitoringSharedSettings.PerformanceHotspotInspectionThreshold.FlowInto(lifetime, solution.PerformanceHotspotInspectionThreshold);
            // This handles the reverse direction: a threshold changed on the model side is written
            // back into settings, wrapped in StartMainRead so the write runs as a main read
            // action.
            solution.PerformanceHotspotInspectionThreshold.Change.Advise(lifetime, threshold =>
                    ShellLifetimes.StartMainRead(lifetime, () => monitoringSharedSettings.PerformanceHotspotInspectionThreshold.Value = threshold));
            monitoringSharedSettings.PerformanceHotspotIssuesCount.FlowInto(lifetime, solution.PerformanceHotspotIssuesCount);

            // UI freeze settings follow the hotspot pattern. The enabled flag and issue count go
            // one way, and the threshold is also written back.
            monitoringSharedSettings.IsEnabledUiFreezeInspection.FlowInto(lifetime, solution.IsEnabledUiFreezeInspection);
            monitoringSharedSettings.UiFreezeInspectionThreshold.FlowInto(lifetime, solution.UiFreezeInspectionThreshold);
            solution.UiFreezeInspectionThreshold.Change.Advise(lifetime, threshold =>
                    ShellLifetimes.StartMainRead(lifetime, () => monitoringSharedSettings.UiFreezeInspectionThreshold.Value = threshold));
            monitoringSharedSettings.UiFreezeIssuesCount.FlowInto(lifetime, solution.UiFreezeIssuesCount);

            // All four GC pressure values go one way only, so model edits to these thresholds are
            // not written back here.
            monitoringSharedSettings.IsEnabledGcPressureInspection.FlowInto(lifetime, solution.IsEnabledGcPressureInspection);
            monitoringSharedSettings.GcPressureTimeThreshold.FlowInto(lifetime, solution.GcPressureTimeThreshold);
            monitoringSharedSettings.GcPressureRatioThreshold.FlowInto(lifetime, solution.GcPressureRatioThreshold);
            monitoringSharedSettings.GcPressureIssuesCount.FlowInto(lifetime, solution.GcPressureIssuesCount);

            monitoringSharedSettings.IsEnabledSqlCommandDurationInspection.FlowInto(lifetime, solution.IsEnabledSqlCommandDurationInspection);
            // SQL thresholds use BindRd rather than FlowInto plus a reverse Advise. The enabled
            // flags next to them flow one way only.
            monitoringSharedSettings.SqlCommandDurationInspectionThreshold.BindRd(lifetime, solution.SqlCommandDurationInspectionThreshold);
            monitoringSharedSettings.IsEnabledSqlCommandCountInspection.FlowInto(lifetime, solution.IsEnabledSqlCommandCountInspection);
            monitoringSharedSettings.SqlCommandCountInspectionThreshold.BindRd(lifetime, solution.SqlCommandCountInspectionThreshold);
            monitoringSharedSettings.IsEnabledSqlRecordCountInspection.FlowInto(lifetime, solution.IsEnabledSqlRecordCountInspection);
            monitoringSharedSettings.SqlRecordCountInspectionThreshold.BindRd(lifetime, solution.SqlRecordCountInspectionThreshold);
            monitoringSharedSettings.IsEnabledSqlConnectionCountInspection.FlowInto(lifetime, solution.IsEnabledSqlConnectionCountInspection);
            monitoringSharedSettings.SqlConnectionCountInspectionThreshold.BindRd(lifetime, solution.SqlConnectionCountInspectionThreshold);

            // ASP inspections follow the SQL arrangement: enabled flags use FlowInto and
            // thresholds use BindRd.
            monitoringSharedSettings.IsEnabledAspControllerActionDurationInspection.FlowInto(
                lifetime, solution.IsEnabledAspControllerActionDurationInspection);
            monitoringSharedSettings.AspControllerActionDurationInspectionThreshold.BindRd(
                lifetime, solution.AspControllerActionDurationInspectionThreshold);
            monitoringSharedSettings.IsEnabledAspHandlerDurationInspection.FlowInto(lifetime, solution.IsEnabledAspHandlerDurationInspection);
            monitoringSharedSettings.AspHandlerDurationInspectionThreshold.BindRd(lifetime, solution.AspHandlerDurationInspectionThreshold);
            monitoringSharedSettings.IsEnabledAspViewComponentDurationInspection.FlowInto(
                lifetime, solution.IsEnabledAspViewComponentDurationInspection);
            monitoringSharedSettings.AspViewComponentDurationInspectionThreshold.BindRd(lifetime, solution.AspViewComponentDurationInspectionThreshold);

            // Each hidden flag flows into the model, and any change made on the model is written
            // back to settings through StartMainRead, the same way as the thresholds above.
            monitoringSharedSettings.AspInspectionsHidden.FlowInto(lifetime, solution.AspInspectionsHidden);
            solution.AspInspectionsHidden.Change.Advise(lifetime, v => ShellLifetimes.StartMainRead(lifetime,
                                                                                                    () => monitoringSharedSettings.AspInspectionsHidden.Value = v));
            monitoringSharedSettings.GcPressureHidden.FlowInto(lifetime, solution.GcPressureHidden);
            solution.GcPressureHidden.Change.Advise(lifetime, v => ShellLifetimes.StartMainRead(lifetime,
                                                                                                () => monitoringSharedSettings.GcPressureHidden.Value = v));
            monitoringSharedSettings.PerformanceHotspotsHidden.FlowInto(lifetime, solution.PerformanceHotspotsHidden);
            solution.PerformanceHotspotsHidden.Change.Advise(lifetime, v => ShellLifetimes.StartMainRead(lifetime,
                                                                                                               () => monitoringSharedSettings.PerformanceHotspotsHidden.Value = v));
            monitoringSharedSettings.SqlInspectionsHidden.FlowInto(lifetime, solution.SqlInspectionsHidden);
            solution.SqlInspectionsHidden.Change.Advise(lifetime, v => ShellLifetimes.StartMainRead(lifetime,
                                                                                                     () => monitoringSharedSettings.SqlInspectionsHidden.Value = v));
            monitoringSharedSettings.UiFreezeInspectionsHidden.FlowInto(lifetime, solution.UiFreezeInspectionsHidden);
            solution.UiFreezeInspectionsHidden.Change.Advise(lifetime,
                                                             v => ShellLifetimes.StartMainRead(lifetime,
                                                                                               () => monitoringSharedSettings.UiFreezeInspectionsHidden.Value = v));
            // Filter state goes one way into the model.
            monitoringSharedSettings.FilterState.FlowInto(lifetime, solution.MonitoringFilterState);
            // The settings' AddExcludeFilter is passed directly as the handler, so every value
            // fired by the model's signal reaches settings. Unlike the property write-backs, it is
            // not wrapped in StartMainRead.
            solution.AddExcludeFilter.Advise(lifetime, monitoringSharedSettings.AddExcludeFilter);

            // This value flows one way only, with no write-back.
            monitoringSharedSettings.ShowSqlDisabledMessage.FlowInto(lifetime, solution.ShowSqlDisabledMessage);

            // The mute reason choice uses two-way wiring like the hidden flags, so a change made
            // on the model is stored back into settings.
            monitoringSharedSettings.DoNotAskMuteReason.FlowInto(lifetime, solution.DoNotAskMuteReason);
            solution.DoNotAskMuteReason.Change.Advise(lifetime,
                                                      v => ShellLifetimes.StartMainRead(lifetime,
                                                                                        () => monitoringSharedSettings.DoNotAskMuteReason.Value = v));
        }
    }
}
