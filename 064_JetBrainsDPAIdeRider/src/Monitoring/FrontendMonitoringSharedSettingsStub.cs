/*
 * Keeps the backend monitoring settings and the protocol solution model in step for the given
 * lifetime, using only subscriptions made in the constructor and keeping no fields. Most values
 * are pushed one way with FlowInto, from a setting into the matching protocol property. The
 * hotspot and UI freeze thresholds, the five Hidden flags and DoNotAskMuteReason also advise the
 * protocol property's Change and write each new value back into the setting through
 * ShellLifetimes.StartMainRead. The SQL and ASP thresholds are linked with BindRd instead, and the
 * AddExcludeFilter signal runs from the protocol to the settings. All subscriptions end when the
 * lifetime terminates.
 */
using System;
using DPA.Core.Settings;
using JetBrains.Annotations;
using JetBrains.DPA.Ide.Rider.Utils;
using JetBrains.DPA.Protocol.Core;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.DPA.Ide.Rider.Monitoring
{
  [UsedImplicitly]
  public class FrontendMonitoringSharedSettingsStub
  {
    public FrontendMonitoringSharedSettingsStub(IMonitoringSharedSettings monitoringSharedSettings,
      DpaProtocolSolution solution, Lifetime lifetime)
    {
      // The identity converter makes FlowInto copy StartMode unchanged; it is the only value in
      // this constructor given a converter.
      monitoringSharedSettings.StartMode.FlowInto(lifetime, solution.StartMode, startMode => startMode);
      // RefreshInterval, the provider info below and the kernel-provider flag flow only from
      // settings to protocol, so a value set on these protocol properties is not written back by
      // this class.
      monitoringSharedSettings.RefreshInterval.FlowInto(lifetime, solution.RefreshInterval);

      monitoringSharedSettings.MetricsProviderInfo.FlowInto(lifetime, solution.MetricsProviderInfo);
      monitoringSharedSettings.EventCountersProviders.FlowInto(lifetime, solution.EventCountersProviders);

      monitoringSharedSettings.IsEnabledKernelProvider.FlowInto(lifetime, solution.IsEnabledKernelProvider);

      // performance hotspot configuration
      monitoringSharedSettings.IsEnabledPerformanceHotspotInspection.FlowInto(lifetime,
        solution.IsEnabledPerformanceHotspotInspection);
      monitoringSharedSettings.PerformanceHotspotInspectionThreshold.FlowInto(lifetime,
        solution.PerformanceHotspotInspectionThreshold);
      // Write-back for the hotspot threshold: each protocol-side change is assigned into the
      // setting inside StartMainRead, under the same lifetime as every other subscription here.
      solution.PerformanceHotspotInspectionThreshold.Change.Advise(lifetime, threshold =>
      {
        ShellLifetimes.StartMainRead(lifetime,
          () => monitoringSharedSettings.PerformanceHotspotInspectionThreshold.Value = threshold);
      });
      // Issue counts flow outward only; nothing here lets the protocol change them.
      monitoringSharedSettings.PerformanceHotspotIssuesCount.FlowInto(lifetime,
        solution.PerformanceHotspotIssuesCount);

      // ui freeze configuration
      monitoringSharedSettings.IsEnabledUiFreezeInspection.FlowInto(lifetime,
        solution.IsEnabledUiFreezeInspection);
      monitoringSharedSettings.UiFreezeInspectionThreshold.FlowInto(lifetime,
        solution.UiFreezeInspectionThreshold);
      solution.UiFreezeInspectionThreshold.Change.Advise(lifetime, threshold =>
      {
        ShellLifetimes.StartMainRead(lifetime,
          () => monitoringSharedSettings.UiFreezeInspectionThreshold.Value = threshold);
      });
      monitoringSharedSettings.UiFreezeIssuesCount.FlowInto(lifetime, solution.UiFreezeIssuesCount);

      // gc pressure configuration
      monitoringSharedSettings.IsEnabledGcPressureInspection.FlowInto(lifetime,
        solution.IsEnabledGcPressureInspection);
      // Unlike the hotspot and UI freeze thresholds, the two GC pressure thresholds get no Change
      // handler, so protocol edits to them do not reach the settings through this class.
      monitoringSharedSettings.GcPressureTimeThreshold.FlowInto(lifetime,
        solution.GcPressureTimeThreshold);
      monitoringSharedSettings.GcPressureRatioThreshold.FlowInto(lifetime, solution.GcPressureRatioThreshold);
      monitoringSharedSettings.GcPressureIssuesCount.FlowInto(lifetime, solution.GcPressureIssuesCount);

      // sql issues configuration
      monitoringSharedSettings.IsEnabledSqlCommandDurationInspection.FlowInto(lifetime,
        solution.IsEnabledSqlCommandDurationInspection);
      // The SQL and ASP thresholds use BindRd rather than the FlowInto and Change.Advise pair used
      // for the hotspot and UI freeze thresholds.
      monitoringSharedSettings.SqlCommandDurationInspectionThreshold.BindRd(lifetime,
        solution.SqlCommandDurationInspectionThreshold);

      monitoringSharedSettings.IsEnabledSqlCommandCountInspection.FlowInto(lifetime,
        solution.IsEnabledSqlCommandCountInspection);
      monitoringSharedSettings.SqlCommandCountInspectionThreshold.BindRd(lifetime,
        solution.SqlCommandCountInspectionThreshold);

      monitoringSharedSettings.IsEnabledSqlRecordCountInspection.FlowInto(lifetime,
        solution.IsEnabledSqlRecordCountInspection);
      monitoringSharedSettings.SqlRecordCountInspectionThreshold.BindRd(lifetime,
        solution.SqlRecordCountInspectionThreshold);

      monitoringSharedSettings.IsEnabledSqlConnectionCountInspection.FlowInto(lifetime,
        solution.IsEnabledSqlConnectionCountInspection);
      monitoringSharedSettings.SqlConnectionCountInspectionThreshold.BindRd(lifetime,
        solution.SqlConnectionCountInspectionThreshold);


      monitoringSharedSettings.IsEnabledAspControllerActionDurationInspection.FlowInto(lifetime,
        solution.IsEnabledAspControllerActionDurationInspection);
      monitoringSharedSettings.AspControllerActionDurationInspectionThreshold.BindRd(lifetime,
        solution.AspControllerActionDurationInspectionThreshold);

      monitoringSharedSettings.IsEnabledAspHandlerDurationInspection.FlowInto(lifetime,
        solution.IsEnabledAspHandlerDurationInspection);
      monitoringSharedSettings.AspHandlerDurationInspectionThreshold.BindRd(lifetime,
        solution.AspHandlerDurationInspectionThreshold);

      monitoringSharedSettings.IsEnabledAspViewComponentDurationInspection.FlowInto(lifetime,
        solution.IsEnabledAspViewComponentDurationInspection);
      monitoringSharedSettings.AspViewComponentDurationInspectionThreshold.BindRd(lifetime,
        solution.AspViewComponentDurationInspectionThreshold);

      monitoringSharedSettings.AspInspectionsHidden.FlowInto(lifetime, solution.AspInspectionsHidden);
      // The casts give the lambdas explicit delegate types; the inner assignment expression yields
      // a bool, which lets it be typed as Func<bool>.
      solution.AspInspectionsHidden.Change.Advise(lifetime,
        (Action<bool>)(v => ShellLifetimes.StartMainRead(lifetime,
          (Func<bool>)(() => monitoringSharedSettings.AspInspectionsHidden.Value = v))));

      monitoringSharedSettings.GcPressureHidden.FlowInto(lifetime, solution.GcPressureHidden);
      solution.GcPressureHidden.Change.Advise(lifetime,
        (Action<bool>)(v => ShellLifetimes.StartMainRead(lifetime,
          (Func<bool>)(() => monitoringSharedSettings.GcPressureHidden.Value = v))));

      monitoringSharedSettings.PerformanceHotspotsHidden.FlowInto(lifetime, solution.PerformanceHotspotsHidden);
      solution.PerformanceHotspotsHidden.Change.Advise(lifetime,
        (Action<bool>)(v => ShellLifetimes.StartMainRead(lifetime,
          (Func<bool>)(() => monitoringSharedSettings.PerformanceHotspotsHidden.Value = v))));

      monitoringSharedSettings.SqlInspectionsHidden.FlowInto(lifetime, solution.SqlInspectionsHidden);
      solution.SqlInspectionsHidden.Change.Advise(lifetime,
        (Action<bool>)(v => ShellLifetimes.StartMainRead(lifetime,
          (Func<bool>)(() => monitoringSharedSettings.SqlInspectionsHidden.Value = v))));

      monitoringSharedSettings.UiFreezeInspectionsHidden.FlowInto(lifetime, solution.UiFreezeInspectionsHidden);
      solution.UiFreezeInspectionsHidden.Change.Advise(lifetime,
        (Action<bool>)(v => ShellLifetimes.StartMainRead(lifetime,
          (Func<bool>)(() => monitoringSharedSettings.UiFreezeInspectionsHidden.Value = v))));

      // The settings' FilterState feeds the protocol's MonitoringFilterState, so the names differ
      // between the two sides.
      monitoringSharedSettings.FilterState.FlowInto(lifetime, solution.MonitoringFilterState);

      // Each AddExcludeFilter fire from the protocol is handed straight to the settings'
      // AddExcludeFilter handler, the one flow here that starts on the protocol side without a
      // FlowInto counterpart.
      solution.AddExcludeFilter.Advise(lifetime, monitoringSharedSettings.AddExcludeFilter);

      monitoringSharedSettings.ShowSqlDisabledMessage.FlowInto(lifetime, solution.ShowSqlDisabledMessage);

      monitoringSharedSettings.DoNotAskMuteReason.FlowInto(lifetime, solution.DoNotAskMuteReason);
      // DoNotAskMuteReason follows the same two-way pattern as the Hidden flags above.
      solution.DoNotAskMuteReason.Change.Advise(lifetime,
        (Action<bool>)(v => ShellLifetimes.StartMainRead(lifetime,
          (Func<bool>)(() => monitoringSharedSettings.DoNotAskMuteReason.Value = v))));
    }
  }
}
