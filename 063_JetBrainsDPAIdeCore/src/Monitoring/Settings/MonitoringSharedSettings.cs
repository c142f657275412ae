/*
 * Exposes one solution's monitoring and inspection settings as reactive properties that the rest
 * of the monitoring code observes. The constructor does all the wiring. It binds a settings store
 * to the solution's data context, then links each stored key to a local property, either one way
 * (store to property, exposed read-only) or two way (edits to the property are written back).
 * Counter-session values come from the monitoring settings service instead, and the SQL inspection
 * flags are also masked by an injected SQL-disable monitor. Every binding lasts as long as the
 * lifetime passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DPA.Core.DataCollector;
using DPA.Core.Model;
using DPA.Core.Processing;
using DPA.Core.Processing.Impl;
using DPA.Core.Settings;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Calculated.Extensions;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.DPA.Ide.Core.Utlis;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;

namespace JetBrains.DPA.Ide.Core.Monitoring.Settings
{
    /// <summary>
    /// Read-only properties are fed by the constructor's bindings. Each IViewableProperty exposed
    /// here can also be set by callers, and the constructor binds each of them two way, so a new
    /// value set by a caller is written back to the settings store.
    /// </summary>
    public class MonitoringSharedSettings : IMonitoringSharedSettings
    {
        /// <summary>
        /// Kept so that AddExcludeFilter can forward to it. The filter state itself is exposed
        /// through FilterState.
        /// </summary>
        private readonly IFilterSettings myFilterSettings;

        public IReadonlyProperty<MonitoringStartMode> StartMode { get; }
        public IReadonlyProperty<int> RefreshInterval { get; }
        public IReadonlyProperty<MetricsProviderInfo> MetricsProviderInfo { get;}
        public IReadonlyProperty<CountersProviderInfo[]> EventCountersProviders { get;}

        /// <summary>
        /// Private backing property for a one-way binding. The settings store pushes values into
        /// it, and consumers see it only through the read-only wrapper below, so outside code
        /// cannot overwrite the stored value this way.
        /// </summary>
        private readonly ViewableProperty<bool> myIsEnabledKernelProvider = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledKernelProvider => myIsEnabledKernelProvider;

        private readonly ViewableProperty<bool> myIsEnabledPerformanceHotspotInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledPerformanceHotspotInspection => myIsEnabledPerformanceHotspotInspection;

        /// <summary>
        /// Writable from outside. The constructor binds it two way, converting between the stored
        /// number of seconds and a TimeSpan.
        /// </summary>
        public IViewableProperty<TimeSpan> PerformanceHotspotInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

        private readonly ViewableProperty<int> myPerformanceHotspotIssuesCount = new ViewableProperty<int>();

        public IReadonlyProperty<int> PerformanceHotspotIssuesCount => myPerformanceHotspotIssuesCount;

        private readonly ViewableProperty<bool> myIsEnabledUiFreezeInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledUiFreezeInspection => myIsEnabledUiFreezeInspection;

        public IViewableProperty<TimeSpan> UiFreezeInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

        private readonly ViewableProperty<int> myUiFreezeIssuesCount = new ViewableProperty<int>();

        public IReadonlyProperty<int> UiFreezeIssuesCount => myUiFreezeIssuesCount;

        private readonly ViewableProperty<bool> myIsEnabledGcPressureInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledGcPressureInspection => myIsEnabledGcPressureInspection;

        private readonly ViewableProperty<TimeSpan> myGcPressureTimeThreshold = new ViewableProperty<TimeSpan>();

        public IReadonlyProperty<TimeSpan> GcPressureTimeThreshold => myGcPressureTimeThreshold;

        private readonly ViewableProperty<double> myGcPressureRatioThreshold = new ViewableProperty<double>();

        public IReadonlyProperty<double> GcPressureRatioThreshold => myGcPressureRatioThreshold;

        private readonly ViewableProperty<int> myGcPressureIssuesCount = new ViewableProperty<int>();

        public IReadonlyProperty<int> GcPressureIssuesCount => myGcPressureIssuesCount;

        private readonly ViewableProperty<bool> myIsEnabledSqlCommandDurationInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledSqlCommandDurationInspection => myIsEnabledSqlCommandDurationInspection;

        public IViewableProperty<TimeSpan> SqlCommandDurationInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

        private readonly ViewableProperty<bool> myIsEnabledSqlCommandCountInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledSqlCommandCountInspection => myIsEnabledSqlCommandCountInspection;

        public IViewableProperty<long> SqlCommandCountInspectionThreshold { get; } = new ViewableProperty<long>();

        private readonly ViewableProperty<bool> myIsEnabledSqlRecordCountInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledSqlRecordCountInspection => myIsEnabledSqlRecordCountInspection;

        public IViewableProperty<long> SqlRecordCountInspectionThreshold { get; } = new ViewableProperty<long>();

        private readonly ViewableProperty<bool> myIsEnabledSqlConnectionCountInspection = new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledSqlConnectionCountInspection => myIsEnabledSqlConnectionCountInspection;

        public IViewableProperty<long> SqlConnectionCountInspectionThreshold { get; } = new ViewableProperty<long>();

        /// <summary>
        /// Starts false and is recomputed by the composition near the end of the constructor. It is
        /// not bound to any stored key.
        /// </summary>
        private readonly ViewableProperty<bool> myShowSqlDisabledMessage = new ViewableProperty<bool>(false);

        public IReadonlyProperty<bool> ShowSqlDisabledMessage => myShowSqlDisabledMessage;

        /// <summary>
        /// Bound two way to the stored flag, so setting it from outside persists the choice in the
        /// settings store.
        /// </summary>
        private readonly ViewableProperty<bool> myDoNotAskMuteReason = new ViewableProperty<bool>(false);

        public IViewableProperty<bool> DoNotAskMuteReason => myDoNotAskMuteReason;

        private readonly ViewableProperty<bool> myIsEnabledAspControllerActionDurationInspection =
            new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledAspControllerActionDurationInspection =>
            myIsEnabledAspControllerActionDurationInspection;

        private readonly ViewableProperty<bool> myIsEnabledAspHandlerDurationInspection =
            new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledAspHandlerDurationInspection =>
            myIsEnabledAspHandlerDurationInspection;

        private readonly ViewableProperty<bool> myIsEnabledAspViewComponentDurationInspection =
            new ViewableProperty<bool>();

        public IReadonlyProperty<bool> IsEnabledAspViewComponentDurationInspection =>
            myIsEnabledAspViewComponentDurationInspection;

        public IViewableProperty<TimeSpan> AspControllerActionDurationInspectionThreshold { get; } =
            new ViewableProperty<TimeSpan>();

        public IViewableProperty<TimeSpan> AspHandlerDurationInspectionThreshold { get; } =
            new ViewableProperty<TimeSpan>();

        public IViewableProperty<TimeSpan> AspViewComponentDurationInspectionThreshold { get; } =
            new ViewableProperty<TimeSpan>();

        /// <summary>
        /// Each Hidden flag starts false and is then bound two way to a stored key of the same
        /// name, so toggling visibility is written to the settings store.
        /// </summary>
        public IViewableProperty<bool> AspInspectionsHidden { get; } = new ViewableProperty<bool>(false);

        public IViewableProperty<bool> PerformanceHotspotsHidden { get; } = new ViewableProperty<bool>(false);

        public IViewableProperty<bool> UiFreezeInspectionsHidden { get; } = new ViewableProperty<bool>(false);
        public IViewableProperty<bool> GcPressureHidden { get; } = new ViewableProperty<bool>(false);

        public IViewableProperty<bool> SqlInspectionsHidden { get; } = new ViewableProperty<bool>(false);

        /// <summary>
        /// Passed straight through from the filter settings. This class adds no logic to it.
        /// </summary>
        public IReadonlyProperty<FilterState> FilterState { get; }

        public MonitoringSharedSettings(
            Lifetime lifetime, 
            ISolution solution,
            ISettingsStore settingsStore,
            IMonitoringSettingsService monitoringSettingService,
            IFilterSettings filterSettings,
            IShellLocks locks,
            ICalculatedSettingsSchema calculatedSettingsSchema,
            ISqlDisableDevartMonitor sqlDisableDevartMonitor,
            IIsIdeMonitoringEnabledComponent monitoringEnabledComponent)
        {
            myFilterSettings = filterSettings;

            // Every stored key below is read and written through this store. It is bound to the
            // solution's data context, with both ends of the range set to that same context.
            // Because the binding is live, it reflects later changes to the settings for as long
            // as lifetime lasts.
            var contextBoundSettingsStore = settingsStore
                .BindToContextLive(lifetime, ContextRange.Custom(solution.ToDataContext(), solution.ToDataContext()));

            // Taken as is from the enabling component, not from the settings store.
            StartMode = monitoringEnabledComponent.StartMode;

            // Select derives a named property from the counter session settings, so the interval
            // is recomputed whenever those settings change. AsReadOnly ties the result to
            // lifetime.
            RefreshInterval = monitoringSettingService.CounterProtocolSessionSettings.Select("RefreshInterval", settings => settings.RefreshInterval).AsReadOnly(lifetime);

            // Builds a new provider description on every settings change. It is made from the
            // metric arguments produced by wrapping settings.Metrics in a MetricCollection, plus
            // the maximum time-series and histogram limits.
            MetricsProviderInfo = monitoringSettingService.CounterProtocolSessionSettings.Select("MetricsProviderInfo", settings =>
                new global::DPA.Core.DataCollector.MetricsProviderInfo(new MetricCollection(settings.Metrics).MetricsArgs, settings.MaxTimeSeries, settings.MaxHistograms)).AsReadOnly(lifetime);

            // ToArray takes a snapshot, so each settings change yields a new array rather than a
            // live view. Consumers should react to the property change rather than keep an earlier
            // array.
            EventCountersProviders = monitoringSettingService.CounterProtocolSessionSettings.Select("EventCountersProviders", settings =>
                new CounterProducerConfiguration(settings).CounterProviders.ToArray()).AsReadOnly(lifetime);

            // One way: changes in the store reach the local field. As with every store binding in
            // this constructor, notifications are delivered through the primary apartment of the
            // shell locks.
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.IsEnabledKernelProvider, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myIsEnabledKernelProvider);
            // Two way without a converter, since the stored value and the property are both bool.
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.DoNotAskMuteReason, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, myDoNotAskMuteReason);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.IsEnabledPerformanceHotspotInspection, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myIsEnabledPerformanceHotspotInspection);
            // The store holds seconds as a number and the property holds a TimeSpan. Reading
            // applies TimeSpan.FromSeconds and writing applies TotalSeconds, so a stored 1.5
            // appears as 1.5 seconds and setting 250 ms writes 0.25. The UI freeze threshold below
            // uses the same scheme.
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.PerformanceHotspotInspectionThreshold, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, PerformanceHotspotInspectionThreshold, TimeSpan.FromSeconds,
                    threshold => threshold.TotalSeconds);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.PerformanceHotspotIssuesCount, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myPerformanceHotspotIssuesCount);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.IsEnabledUiFreezeInspection, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myIsEnabledUiFreezeInspection);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.UiFreezeInspectionThreshold, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, UiFreezeInspectionThreshold, TimeSpan.FromSeconds,
                    threshold => threshold.TotalSeconds);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.UiFreezeIssuesCount, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myUiFreezeIssuesCount);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.IsEnabledGcPressureInspection, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myIsEnabledGcPressureInspection);
            // One way, with a converter only from store to property, because this threshold is
            // exposed read-only. A stored 3 becomes a TimeSpan of three seconds.
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.GcPressureTimeThreshold, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myGcPressureTimeThreshold, TimeSpan.FromSeconds);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.GcPressureRatioThreshold, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myGcPressureRatioThreshold);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.GcPressureIssuesCount, ApartmentForNotifications.Primary(locks))
                .BindOneWay(lifetime, myGcPressureIssuesCount);

            // Two-way bindings for the per-area visibility flags. Each stored key matches the
            // property of the same name.
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.AspInspectionsHidden, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, AspInspectionsHidden);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.GcPressureHidden, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, GcPressureHidden);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.PerformanceHotspotsHidden, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, PerformanceHotspotsHidden);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.SqlInspectionsHidden, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, SqlInspectionsHidden);
            contextBoundSettingsStore
                .GetValueProperty2(lifetime, (MonitoringSettings key) => key.UiFreezeInspectionsHidden, ApartmentForNotifications.Primary(locks))
                .BindTwoWay(lifetime, UiFreezeInspectionsHidden);

            // SQL and ASP thresholds live in indexed calculated settings keyed by IssueType.
            // Durations are stored as ticks, so a stored 10,000,000 is read as one second, and
            // setting 200 ms writes 2,000,000.
            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.ThresholdsExpr,
                    IssueType.SqlCommandDuration)
                .BindTwoWay(lifetime, SqlCommandDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

            // The stored enable flag is kept in a local instead of being bound directly for two
            // reasons. The exposed flag must also account for the SQL-disable state, and the raw
            // value also feeds the message flag further down.
            var isEnabledSqlCommandDurationInspection = contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.SqlCommandDuration)
                .AsReadOnly(lifetime);

            // Stored switch that decides whether the monitor's SQL-disabled signal has any effect.
            var isDevartSqlAutoDisable = contextBoundSettingsStore.GetValueProperty2(calculatedSettingsSchema, lifetime,
                ApartmentForNotifications.Primary(locks), DpaSettings.IsSqlAutoDisableExpr).AsReadOnly(lifetime);

            // True only when the monitor reports SQL disabled and the auto-disable setting is on.
            // If either is false, the SQL inspections keep their stored enable state.
            var isDevartSqlDisabled =
                sqlDisableDevartMonitor.IsSqlDisabled.Compose(lifetime, isDevartSqlAutoDisable,
                    (isDevart, isAutoDisable) => isDevart && isAutoDisable);

            // The exposed flag is the stored flag AND NOT the combined disable state. For example,
            // stored true with disable state true gives false, while stored true with disable
            // state false gives true. The three SQL count inspections below repeat this pattern
            // with their own IssueType.
            isEnabledSqlCommandDurationInspection.Compose(
                lifetime, isDevartSqlDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
                .FlowInto(lifetime, myIsEnabledSqlCommandDurationInspection);

            // Count thresholds are plain long values, so no converter is needed in either
            // direction.
            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.ThresholdsExpr,
                    IssueType.SqlCommandCount)
                .BindTwoWay(lifetime, SqlCommandCountInspectionThreshold);

            var isEnabledSqlCommandCountInspection = contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.SqlCommandCount)
                .AsReadOnly(lifetime);

            isEnabledSqlCommandCountInspection.Compose(
                lifetime, isDevartSqlDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
                .FlowInto(lifetime, myIsEnabledSqlCommandCountInspection);

            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.ThresholdsExpr,
                    IssueType.SqlRecordCount)
                .BindTwoWay(lifetime, SqlRecordCountInspectionThreshold);

            var isEnabledSqlRecordCountInspection = contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.SqlRecordCount)
                .AsReadOnly(lifetime);
            
            isEnabledSqlRecordCountInspection.Compose(
                    lifetime, isDevartSqlDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
                .FlowInto(lifetime, myIsEnabledSqlRecordCountInspection);

            // Connection count follows the same pattern of threshold plus masked flag as command
            // count and record count.
            contextBoundSettingsStore.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
                    ApartmentForNotifications.Primary(locks),
                    DpaSettings.ThresholdsExpr,
                    IssueType.SqlConnectionCount)
                .BindTwoWay(lifetime, SqlConnectionCountInspectionThreshold);
            
            var isEnabledSqlConnectionCountInspection = contextBoundSettingsStore.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.SqlConnectionCount)
                .AsReadOnly(lifetime);
            
            isEnabledSqlConnectionCountInspection.Compose(
                    lifetime, isDevartSqlDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
                .FlowInto(lifetime, myIsEnabledSqlConnectionCountInspection);

            // Raises the disabled message when at least one of the four SQL inspections is enabled
            // in settings and the combined disable state is true. It uses the raw stored flags,
            // not the masked ones, because the masked flags are all false whenever the disable
            // state is true. For example, command count enabled with disable state true gives
            // true, while all four disabled gives false whatever the monitor reports.
            isEnabledSqlCommandDurationInspection.Compose(
                    lifetime,
                    isEnabledSqlCommandCountInspection,
                    (b1, b2) => b1 || b2)
                .Compose(
                    lifetime,
                    isEnabledSqlRecordCountInspection.Compose(lifetime, isEnabledSqlConnectionCountInspection, (b1, b2) => b1 || b2),
                    (b1, b2) => b1 || b2)
                .Compose(lifetime, isDevartSqlDisabled, (b1, b2) => b1 && b2)
                .FlowInto(lifetime, myShowSqlDisabledMessage);

            // The ASP duration thresholds use the same tick conversion as the SQL duration
            // threshold.
            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.ThresholdsExpr,
                    IssueType.AspControllerActionDuration)
                .BindTwoWay(lifetime, AspControllerActionDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

            // The ASP enable flags are bound one way straight from the store, with no masking by
            // the SQL-disable state.
            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.AspControllerActionDuration)
                .BindOneWay(lifetime, myIsEnabledAspControllerActionDurationInspection);

            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.ThresholdsExpr,
                    IssueType.AspHandlerDuration)
                .BindTwoWay(lifetime, AspHandlerDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.AspHandlerDuration)
                .BindOneWay(lifetime, myIsEnabledAspHandlerDurationInspection);

            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.ThresholdsExpr,
                    IssueType.AspViewComponentDuration)
                .BindTwoWay(lifetime, AspViewComponentDurationInspectionThreshold,
                    TimeSpan.FromTicks, threshold => threshold.Ticks);

            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.AspViewComponentDuration)
                .BindOneWay(lifetime, myIsEnabledAspViewComponentDurationInspection);

            contextBoundSettingsStore
                .GetIndexedValueProperty2(calculatedSettingsSchema, lifetime, ApartmentForNotifications.Primary(locks), DpaSettings.EnableInspectionsExpr,
                    IssueType.AspViewComponentDuration)
                .BindOneWay(lifetime, myIsEnabledAspViewComponentDurationInspection);

            // Assigned last, but it does not depend on any binding above.
            FilterState = filterSettings.FilterState;
        }

        /// <summary>
        /// Keeps two properties in step, with every later write deferred to the given scheduler in
        /// both directions. Point2 takes point1's value at once; after that, each side's changes
        /// are queued as writes to the other.
        /// </summary>
        public static void BindTwoWay<TSource>(Lifetime lifetime,
            [NotNull] IProperty<TSource> point1, [NotNull] IViewableProperty<TSource> point2,
            [NotNull] IScheduler scheduler)
        {
            // Synchronous initial copy, made before subscribing, so point2 matches point1 even if
            // point1 never changes.
            point2.Value = point1.Value;

            // Forwards point1's changes to point2 without acknowledgement, each one queued on the
            // scheduler.
            point1.Change.Advise_NoAcknowledgement(lifetime, args =>
            {
                // The lifetime is checked again inside the handler because a change can arrive
                // while the lifetime is ending. In that case nothing is queued.
                if (lifetime.IsNotAlive)
                {
                    return;
                }

                // Change events without a new value are ignored, so point2 is written only with an
                // actual value.
                if (args.HasNew)
                {
                    scheduler.Queue(() => point2.Value = args.New);
                }
            });

            // Reverse direction: each value coming from point2 is queued for point1. There is no
            // HasNew check, since this handler receives the value itself.
            point2.Change.Advise(lifetime, val =>
            {
                if (lifetime.IsNotAlive)
                {
                    return;
                }
                // Because the write is queued rather than assigned directly, point1 is updated
                // later on the scheduler. A reader right after a change to point2 may still see
                // the old value.
                scheduler.Queue(() => point1.Value = val);
            });
        }

        /// <summary>
        /// Delegates to the filter settings passed to the constructor. This class keeps no filter
        /// list of its own.
        /// </summary>
        public void AddExcludeFilter(IssueFilter filter)
        {
            myFilterSettings.AddExcludeFilter(filter);
        }
    }
}
