/*
 * Exposes the current solution's monitoring and inspection settings as observable properties. The
 * constructor binds a solution-scoped, live view of the settings store to each property. Enable
 * flags and issue counts flow one way into read-only properties. Thresholds and hidden flags are
 * bound two way, so writes through the writable properties reach the store, with stored seconds or
 * ticks converted to TimeSpan. Counter-session values are projected from the monitoring settings
 * service, and the four SQL enable flags are combined with an automatic SQL disable signal that
 * also drives ShowSqlDisabledMessage.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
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
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Settings
{
	/// <summary>
	/// Every binding below is registered against the lifetime passed to the constructor, so each
	/// property follows its source only while that lifetime is alive.
	/// </summary>
	public class MonitoringSharedSettings : IMonitoringSharedSettings
	{
		/// <summary>
		/// Kept only so AddExcludeFilter can forward to it; FilterState is taken from the same
		/// object once, in the constructor.
		/// </summary>
		private readonly IFilterSettings myFilterSettings;
		public IReadonlyProperty<MonitoringStartMode> StartMode { get; }
		public IReadonlyProperty<int> RefreshInterval { get; }
		public IReadonlyProperty<MetricsProviderInfo> MetricsProviderInfo { get; }
		public IReadonlyProperty<CountersProviderInfo[]> EventCountersProviders { get; }

		/// <summary>
		/// Read-only settings follow one pattern: a private ViewableProperty written by a binding
		/// in the constructor, exposed through an IReadonlyProperty view so consumers cannot write
		/// it through the interface.
		/// </summary>
		private readonly ViewableProperty<bool> myIsEnabledKernelProvider = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledKernelProvider => myIsEnabledKernelProvider;

		private readonly ViewableProperty<bool> myIsEnabledPerformanceHotspotInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledPerformanceHotspotInspection => myIsEnabledPerformanceHotspotInspection;
		/// <summary>
		/// Writable threshold: a value set here is converted to seconds and written to the store by
		/// the constructor's two-way binding, and store changes come back as TimeSpan.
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
		/// <summary>
		/// Unlike the hotspot and UI freeze thresholds, the GC time threshold is bound one way, so
		/// it is read-only here and changes only when the stored seconds change.
		/// </summary>
		private readonly ViewableProperty<TimeSpan> myGcPressureTimeThreshold = new ViewableProperty<TimeSpan>();
		public IReadonlyProperty<TimeSpan> GcPressureTimeThreshold => myGcPressureTimeThreshold;
		private readonly ViewableProperty<double> myGcPressureRatioThreshold = new ViewableProperty<double>();
		public IReadonlyProperty<double> GcPressureRatioThreshold => myGcPressureRatioThreshold;
		private readonly ViewableProperty<int> myGcPressureIssuesCount = new ViewableProperty<int>();
		public IReadonlyProperty<int> GcPressureIssuesCount => myGcPressureIssuesCount;

		private readonly ViewableProperty<bool> myIsEnabledSqlCommandDurationInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledSqlCommandDurationInspection => myIsEnabledSqlCommandDurationInspection;
		/// <summary>
		/// Stored as ticks under the SqlLongDuration threshold index, so a stored 10,000,000 reads
		/// back as one second.
		/// </summary>
		public IViewableProperty<TimeSpan> SqlCommandDurationInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

		private readonly ViewableProperty<bool> myIsEnabledSqlCommandCountInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledSqlCommandCountInspection => myIsEnabledSqlCommandCountInspection;
		/// <summary>
		/// Count thresholds hold the stored number as it is, with no unit conversion, as do the
		/// record and connection thresholds below.
		/// </summary>
		public IViewableProperty<long> SqlCommandCountInspectionThreshold { get; } = new ViewableProperty<long>();

		private readonly ViewableProperty<bool> myIsEnabledSqlRecordCountInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledSqlRecordCountInspection => myIsEnabledSqlRecordCountInspection;
		public IViewableProperty<long> SqlRecordCountInspectionThreshold { get; } = new ViewableProperty<long>();

		private readonly ViewableProperty<bool> myIsEnabledSqlConnectionCountInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledSqlConnectionCountInspection => myIsEnabledSqlConnectionCountInspection;
		public IViewableProperty<long> SqlConnectionCountInspectionThreshold { get; } = new ViewableProperty<long>();

		/// <summary>
		/// Starts false and becomes true only when at least one SQL inspection is enabled in
		/// settings and the automatic SQL disable condition holds.
		/// </summary>
		private readonly ViewableProperty<bool> myShowSqlDisabledMessage = new ViewableProperty<bool>(false);
		public IReadonlyProperty<bool> ShowSqlDisabledMessage => myShowSqlDisabledMessage;

		/// <summary>
		/// Writable, unlike the other private-backed flags: the constructor binds it two way to the
		/// DoNotAskMuteReason setting, so writes here are persisted.
		/// </summary>
		private readonly ViewableProperty<bool> myDoNotAskMuteReason = new ViewableProperty<bool>(false);
		public IViewableProperty<bool> DoNotAskMuteReason => myDoNotAskMuteReason;

		private readonly ViewableProperty<bool> myIsEnabledAspControllerActionDurationInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledAspControllerActionDurationInspection => myIsEnabledAspControllerActionDurationInspection;
		public IViewableProperty<TimeSpan> AspControllerActionDurationInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

		private readonly ViewableProperty<bool> myIsEnabledAspHandlerDurationInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledAspHandlerDurationInspection => myIsEnabledAspHandlerDurationInspection;
		public IViewableProperty<TimeSpan> AspHandlerDurationInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

		private readonly ViewableProperty<bool> myIsEnabledAspViewComponentDurationInspection = new ViewableProperty<bool>();
		public IReadonlyProperty<bool> IsEnabledAspViewComponentDurationInspection => myIsEnabledAspViewComponentDurationInspection;
		public IViewableProperty<TimeSpan> AspViewComponentDurationInspectionThreshold { get; } = new ViewableProperty<TimeSpan>();

		/// <summary>
		/// These visibility flags are writable; the constructor binds each one two way to the
		/// setting of the same name, so a write here is saved to the solution settings.
		/// </summary>
		public IViewableProperty<bool> AspInspectionsHidden { get; } = new ViewableProperty<bool>(false);
		public IViewableProperty<bool> PerformanceHotspotsHidden { get; } = new ViewableProperty<bool>(false);
		public IViewableProperty<bool> UiFreezeInspectionsHidden { get; } = new ViewableProperty<bool>(false);
		public IViewableProperty<bool> GcPressureHidden { get; } = new ViewableProperty<bool>(false);
		public IViewableProperty<bool> SqlInspectionsHidden { get; } = new ViewableProperty<bool>(false);

		public IReadonlyProperty<FilterState> FilterState { get; }

		/// <summary>
		/// Keeps point1 and point2 in sync. point2 first takes point1's current value, then each
		/// side's changes are pushed to the other through scheduler.Queue rather than inline, so
		/// the assignment runs on the scheduler's turn instead of inside the change notification.
		/// Both handlers return early once the lifetime is no longer alive.
		/// </summary>
		public static void BindTwoWay<TSource>(Lifetime lifetime, [NotNull] IProperty<TSource> point1, [NotNull] IViewableProperty<TSource> point2,
			[NotNull] IScheduler scheduler)
		{
			point2.Value = point1.Value;

			point1.Change.Advise_NoAcknowledgement(lifetime, args =>
			{
				if (lifetime.IsNotAlive)
					return;

				// Only a change that carries a new value is forwarded; otherwise point2 keeps its
				// current value.
				if (args.HasNew)
				{
					scheduler.Queue(() => point2.Value = args.New);
				}
			});

			// Changes on point2 are forwarded without a HasNew check: every notified value is
			// queued for point1.
			point2.Change.Advise(lifetime, val =>
			{
				if (lifetime.IsNotAlive)
					return;

				scheduler.Queue(() => point1.Value = val);
			});
		}

		/// <summary>
		/// The order of steps matters only where later steps reuse b1 to b4 and the combined
		/// auto-disable property built from them.
		/// </summary>
		public MonitoringSharedSettings(
			Lifetime lifetime,
			ISolution solution,
			ISettingsStore settingsStore,
			IMonitoringSettingsService monitoringSettingService,
			IFilterSettings filterSettings,
			IShellLocks locks,
			ICalculatedSettingsSchema calculatedSettingsSchema,
			ISqlDisableDevartMonitor sqlDisableDevartMonitor)
		{
			myFilterSettings = filterSettings;
			// Both ends of the custom context range are the solution's data context, so every
			// property below reads and writes settings at solution scope. Because the binding is
			// live, later store changes keep flowing until the lifetime ends.
			var boundSettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.Custom(solution.ToDataContext(), solution.ToDataContext()));

			// AsReadOnly hides the setter of the store-backed property, so StartMode can only be
			// observed here.
			StartMode = boundSettingsStore.GetValueProperty2<MonitoringSettings, MonitoringStartMode>(lifetime, x => x.StartMode, ApartmentForNotifications.Primary(locks)).AsReadOnly(lifetime);

			// These three are projections of the service's counter session settings, recomputed
			// through Select whenever that source changes.
			RefreshInterval = monitoringSettingService.CounterProtocolSessionSettings
				.Select("RefreshInterval", settings => settings.RefreshInterval)
				.AsReadOnly(lifetime);
			// Packs the metric arguments built from settings.Metrics together with the time-series
			// and histogram limits.
			MetricsProviderInfo = monitoringSettingService.CounterProtocolSessionSettings
				.Select("MetricsProviderInfo", settings => new MetricsProviderInfo(
					new MetricCollection(settings.Metrics).MetricsArgs,
					settings.MaxTimeSeries,
					settings.MaxHistograms))
				.AsReadOnly(lifetime);
			// A new array of counter providers is built from each settings value by
			// CounterProducerConfiguration.
			EventCountersProviders = monitoringSettingService.CounterProtocolSessionSettings
				.Select("EventCountersProviders", settings => new CounterProducerConfiguration(settings).CounterProviders.ToArray())
				.AsReadOnly(lifetime);

			// One-way binding: store changes flow into the private field, and nothing goes back.
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.IsEnabledKernelProvider, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myIsEnabledKernelProvider);
			// Bound two way, unlike its neighbour, so a value set on DoNotAskMuteReason is stored.
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.DoNotAskMuteReason, ApartmentForNotifications.Primary(locks)).BindTwoWay(lifetime, myDoNotAskMuteReason);

			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.IsEnabledPerformanceHotspotInspection, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myIsEnabledPerformanceHotspotInspection);
			// The setting is a double number of seconds. FromSeconds converts it on read and
			// TotalSeconds on write: a stored 1.5 becomes 1.5 s, and setting 250 ms stores 0.25.
			boundSettingsStore.GetValueProperty2<MonitoringSettings, double>(lifetime, x => x.PerformanceHotspotInspectionThreshold, ApartmentForNotifications.Primary(locks)).BindTwoWay(lifetime, PerformanceHotspotInspectionThreshold, TimeSpan.FromSeconds, threshold => threshold.TotalSeconds);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, int>(lifetime, x => x.PerformanceHotspotIssuesCount, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myPerformanceHotspotIssuesCount);

			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.IsEnabledUiFreezeInspection, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myIsEnabledUiFreezeInspection);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, double>(lifetime, x => x.UiFreezeInspectionThreshold, ApartmentForNotifications.Primary(locks)).BindTwoWay(lifetime, UiFreezeInspectionThreshold, TimeSpan.FromSeconds, threshold => threshold.TotalSeconds);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, int>(lifetime, x => x.UiFreezeIssuesCount, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myUiFreezeIssuesCount);

			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.IsEnabledGcPressureInspection, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myIsEnabledGcPressureInspection);
			// Only the read direction exists here, converting the stored seconds with
			// TimeSpan.FromSeconds; the ratio on the next line is passed through unchanged.
			boundSettingsStore.GetValueProperty2<MonitoringSettings, double>(lifetime, x => x.GcPressureTimeThreshold, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myGcPressureTimeThreshold, TimeSpan.FromSeconds);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, double>(lifetime, x => x.GcPressureRatioThreshold, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myGcPressureRatioThreshold);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, int>(lifetime, x => x.GcPressureIssuesCount, ApartmentForNotifications.Primary(locks)).BindOneWay(lifetime, myGcPressureIssuesCount);

			// The five hidden flags are bound two way without conversion.
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.AspInspectionsHidden, ApartmentForNotifications.Primary(locks))
				.BindTwoWay(lifetime, AspInspectionsHidden);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.GcPressureHidden, ApartmentForNotifications.Primary(locks))
				.BindTwoWay(lifetime, GcPressureHidden);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.PerformanceHotspotsHidden, ApartmentForNotifications.Primary(locks))
				.BindTwoWay(lifetime, PerformanceHotspotsHidden);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.SqlInspectionsHidden, ApartmentForNotifications.Primary(locks))
				.BindTwoWay(lifetime, SqlInspectionsHidden);
			boundSettingsStore.GetValueProperty2<MonitoringSettings, bool>(lifetime, x => x.UiFreezeInspectionsHidden, ApartmentForNotifications.Primary(locks))
				.BindTwoWay(lifetime, UiFreezeInspectionsHidden);

			// SQL and ASP.NET inspection settings live in DpaSettings entries indexed by IssueType
			// and read through the calculated settings schema, not in MonitoringSettings.
			var th = boundSettingsStore.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
				ApartmentForNotifications.Primary(locks),
				(DpaSettings x) => x.Thresholds, IssueType.SqlLongDuration);
			// Duration thresholds are stored as ticks and exposed as TimeSpan through FromTicks
			// and Ticks.
			th.BindTwoWay(lifetime, SqlCommandDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

			// b1 is the raw stored enable flag for SqlLongDuration, before the automatic disable
			// is applied; it is reused for ShowSqlDisabledMessage.
			var b1 = boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.SqlLongDuration).AsReadOnly(lifetime);

			var devartAutoDisabledProperty = boundSettingsStore
				.GetValueProperty2(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					(DpaSettings settings) => settings.IsSqlAutoDisable).AsReadOnly(lifetime);

			// True only when the monitor's IsSqlDisabled and the IsSqlAutoDisable setting are both
			// true; either one alone leaves the SQL inspections as configured.
			var isDevartAutoDisabled = sqlDisableDevartMonitor.IsSqlDisabled.Compose(lifetime, devartAutoDisabledProperty, (isDevart, isAutoDisable) => isDevart && isAutoDisable);

			// Effective flag = stored enable AND NOT auto-disabled. For example, stored true with
			// auto-disable true yields false: the stored setting stays true while the inspection
			// reads as off.
			b1.Compose(lifetime, isDevartAutoDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
				.FlowInto(lifetime, myIsEnabledSqlCommandDurationInspection);

			// The same threshold-and-enable pattern repeats for SqlManyCommands, SqlManyRecords
			// and SqlOpenManyConnections, except that their thresholds are bound without
			// conversion.
			var th2 = boundSettingsStore.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
				ApartmentForNotifications.Primary(locks),
				(DpaSettings settings) => settings.Thresholds, IssueType.SqlManyCommands);

			th2.BindTwoWay(lifetime, SqlCommandCountInspectionThreshold);

			var b2 = boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.SqlManyCommands).AsReadOnly(lifetime);
			b2.Compose(lifetime, isDevartAutoDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
				.FlowInto(lifetime, myIsEnabledSqlCommandCountInspection);

			var th3 = boundSettingsStore.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
				ApartmentForNotifications.Primary(locks),
				(DpaSettings settings) => settings.Thresholds, IssueType.SqlManyRecords);

			th3.BindTwoWay(lifetime, SqlRecordCountInspectionThreshold);

			var b3 = boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.SqlManyRecords).AsReadOnly(lifetime);
			b3.Compose(lifetime, isDevartAutoDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
				.FlowInto(lifetime, myIsEnabledSqlRecordCountInspection);


			var th4 = boundSettingsStore.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
				ApartmentForNotifications.Primary(locks),
				(DpaSettings settings) => settings.Thresholds, IssueType.SqlOpenManyConnections);

			th4.BindTwoWay(lifetime, SqlConnectionCountInspectionThreshold);
			var b4 = boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.SqlOpenManyConnections).AsReadOnly(lifetime);
			b4.Compose(lifetime, isDevartAutoDisabled, (isEnabled, isDevartAutoDisabled) => isEnabled && !isDevartAutoDisabled)
				.FlowInto(lifetime, myIsEnabledSqlConnectionCountInspection);



			// Message flag = (b1 OR b2 OR b3 OR b4) AND auto-disabled, using the raw stored flags.
			// For example, with only b3 true and auto-disable on, the message flag is true while
			// all four effective SQL flags are false. With every SQL inspection off in settings,
			// it stays false.
			b1.Compose(lifetime, b2, (first, second) => first || second)
					.Compose(lifetime, b3.Compose(lifetime, b4, (first, second) => first || second), (first, second) => first || second)
					.Compose(lifetime, isDevartAutoDisabled, (first, second) => first && second)
					.FlowInto(lifetime, myShowSqlDisabledMessage);

			// ASP.NET duration thresholds use ticks like the SQL duration one, but their enable
			// flags are copied one way without the auto-disable check.
			var th6 = boundSettingsStore
				.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					(DpaSettings settings) => settings.Thresholds, IssueType.AspNetOpenControllerAction);
			th6.BindTwoWay(lifetime, AspControllerActionDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

			boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.AspNetOpenControllerAction).BindOneWay(lifetime, myIsEnabledAspControllerActionDurationInspection);

			var th7 = boundSettingsStore
				.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					(DpaSettings settings) => settings.Thresholds, IssueType.AspNetOpenRequestHandler);
			th7.BindTwoWay(lifetime, AspHandlerDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

			boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.AspNetOpenRequestHandler)
				.BindOneWay(lifetime, myIsEnabledAspHandlerDurationInspection);

			var th8 = boundSettingsStore
				.GetIndexedValueProperty2(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					(DpaSettings settings) => settings.Thresholds, IssueType.AspNetOpenViewComponent);
			th8.BindTwoWay(lifetime, AspViewComponentDurationInspectionThreshold, TimeSpan.FromTicks, threshold => threshold.Ticks);

			boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.AspNetOpenViewComponent)
				.BindOneWay(lifetime, myIsEnabledAspViewComponentDurationInspection);

			boundSettingsStore
				.GetIndexedValueProperty2<DpaSettings, IssueType, bool>(calculatedSettingsSchema, lifetime,
					ApartmentForNotifications.Primary(locks),
					settings => settings.EnableInspections, IssueType.AspNetOpenViewComponent)
				.BindOneWay(lifetime, myIsEnabledAspViewComponentDurationInspection);

			// FilterState is assigned the property instance held by filterSettings, so changes
			// made there show here without a separate binding.
			FilterState = filterSettings.FilterState;
		}

		/// <summary>
		/// Delegates to the filter settings; any resulting change to FilterState comes from that
		/// object.
		/// </summary>
		public void AddExcludeFilter(IssueFilter filter)
		{
			myFilterSettings.AddExcludeFilter(filter);
		}
	}
}
