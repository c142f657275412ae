/*
 * Builds a snapshot of the monitoring counter and metric settings from the solution-level settings
 * store, exposes it as a live property, and rebuilds it when relevant settings change. The
 * constructor binds a live settings view to the solution context, loads the first snapshot from
 * that view, then subscribes to its change notifications. A change to any of the six watched
 * entries schedules a full reload under a main-thread read lock. The reload replaces the property
 * value with a new snapshot. Each snapshot holds two lists of enabled keys, the provider-name to
 * GUID map and three scalar limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Settings;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Threading;
using JetBrains.Util;

namespace DPA.Monitoring.Services
{
    [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
    public class MonitoringSettingsService : IMonitoringSettingsService
    {
        private readonly IShellLocks myLocks;
        /// <summary>
        /// Holds the current snapshot; consumers observe it through CounterProtocolSessionSettings
        /// and receive a whole new object on each reload.
        /// </summary>
        private readonly Property<CounterProtocolSessionSettings> myCounterProtocolSessionSettings;
        private readonly IContextBoundSettingsStoreLive myBoundSettings;

        public IProperty<CounterProtocolSessionSettings> CounterProtocolSessionSettings => myCounterProtocolSessionSettings;

        public MonitoringSettingsService(Lifetime lifetime, ISettingsStore settingsStore, ISolution solution, IShellLocks locks)
        {
            myLocks = locks;
            // The same solution data context is used as both ends of the custom range, so reads
            // resolve against the solution context. This must be assigned before LoadSettings
            // runs, because LoadSettings reads from this field.
            myBoundSettings = settingsStore.BindToContextLive(lifetime, ContextRange.Custom(solution.ToDataContext(), solution.ToDataContext()));
            myCounterProtocolSessionSettings = new Property<CounterProtocolSessionSettings>(nameof(MonitoringSettingsService), LoadSettings());
            // The update callback does no diffing; it reloads every value and pushes the new
            // snapshot.
            SubscribeSettingsUpdate(lifetime, settingsStore, myBoundSettings, () => myCounterProtocolSessionSettings.SetValue(LoadSettings()));
        }

        private void SubscribeSettingsUpdate(Lifetime lifetime, ISettingsStore settingsStore, IContextBoundSettingsStoreLive boundSettings, Action update)
        {
            // The schema entries are looked up once, outside the handler, so each notification
            // only does membership checks against ChangedEntries.
            SettingsIndexedEntry countersExpr = settingsStore.Schema.GetIndexedEntry(MonitoringSettings.CountersExpr);
            SettingsIndexedEntry counterProvidersGuids = settingsStore.Schema.GetIndexedEntry(MonitoringSettings.CounterProvidersGuidsExpr);
            SettingsIndexedEntry metricsExpr = settingsStore.Schema.GetIndexedEntry(MonitoringSettings.MetricsExpr);
            SettingsScalarEntry countersRefreshIntervalExpr = settingsStore.Schema.GetScalarEntry(MonitoringSettings.CountersRefreshIntervalExpr);
            SettingsScalarEntry maxTimeSeriesExpr = settingsStore.Schema.GetScalarEntry(MonitoringSettings.MaxTimeSeriesExpr);
            SettingsScalarEntry maxHistogramsExpr = settingsStore.Schema.GetScalarEntry(MonitoringSettings.MaxHistogramsExpr);

            // The subscription ends with the component lifetime.
            boundSettings.Changed.Advise(lifetime, (SettingsStoreChangeArgs args) =>
            {
                // Changes to entries other than these six are ignored and leave the current
                // snapshot in place.
                if (args.ChangedEntries.Contains(countersExpr)
                    || args.ChangedEntries.Contains(counterProvidersGuids)
                    || args.ChangedEntries.Contains(metricsExpr)
                    || args.ChangedEntries.Contains(countersRefreshIntervalExpr)
                    || args.ChangedEntries.Contains(maxTimeSeriesExpr)
                    || args.ChangedEntries.Contains(maxHistogramsExpr)
                )
                    myLocks.StartMainRead(lifetime, update).NoAwait();
            });
        }

        private CounterProtocolSessionSettings LoadSettings()
        {
            var counters = EnumerateEnabledKeys(MonitoringSettings.CountersExpr).ToList();
            // The provider entries are copied into a dictionary keyed by the stored index key.
            var counterProviders = EnumerateCounterProviders().ToDictionary(x => x.Key, x => x.Value);
            var metrics = EnumerateEnabledKeys(MonitoringSettings.MetricsExpr).ToList();
            var countersRefreshInterval = myBoundSettings.GetValue(MonitoringSettings.CountersRefreshIntervalExpr);
            var maxTimeSeries = myBoundSettings.GetValue(MonitoringSettings.MaxTimeSeriesExpr);
            var maxHistograms = myBoundSettings.GetValue(MonitoringSettings.MaxHistogramsExpr);
            return new CounterProtocolSessionSettings(countersRefreshInterval, counters, counterProviders, metrics, maxTimeSeries, maxHistograms);
        }

        /// <summary>
        /// Yields only keys whose flag is true and whose key is non-empty. For example, the entries
        /// {"a": true, "b": false, "": true} yield only "a".
        /// </summary>
        private IEnumerable<string> EnumerateEnabledKeys(Expression<Func<MonitoringSettings, IIndexedEntry<string, bool>>> expr)
        {
            var entry = myBoundSettings.Schema.GetIndexedEntry(expr);
            foreach (var (key, value) in myBoundSettings.EnumIndexedValues(entry, null))
            {
                if (!(bool)value || string.IsNullOrEmpty((string)key))
                    continue;
                yield return (string)key;
            }
        }

        /// <summary>
        /// Returns every stored key and GUID pair as-is, without filtering on value or key.
        /// </summary>
        private IEnumerable<KeyValuePair<string, Guid>> EnumerateCounterProviders()
        {
            var entry = myBoundSettings.Schema.GetIndexedEntry(MonitoringSettings.CounterProvidersGuidsExpr);
            foreach (var (key, value) in myBoundSettings.EnumIndexedValues(entry, null))
                yield return new KeyValuePair<string, Guid>((string)key, (Guid)value);
        }
    }
}
