/*
 * Keeps an observable, solution-scoped snapshot of the monitoring counter settings. The
 * constructor binds the settings store to the solution context and builds the first snapshot with
 * LoadSettings. It then subscribes so that a change to any of six watched entries queues a fresh
 * LoadSettings under a main-thread read lock and replaces the property value with the result.
 * Consumers observe CounterProtocolSessionSettings rather than reading the store themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.DataFlow;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Threading;

namespace JetBrains.DPA.Ide.Rider.Monitoring {
  [UsedImplicitly]
  public class MonitoringSettingsService : IMonitoringSettingsService {
    private readonly IShellLocks myLocks;
    private readonly Property<CounterProtocolSessionSettings> myCounterProtocolSessionSettings;
    private readonly IContextBoundSettingsStoreLive myBoundSettings;

    public MonitoringSettingsService(Lifetime lifetime, ISettingsStore settingsStore, ISolution solution, IShellLocks locks) {
      myLocks = locks;
      // This must be assigned before the property is created on the next line, because
      // LoadSettings reads through this binding.
      myBoundSettings = settingsStore.BindToContextLive(lifetime, solution.ToDataContext().ToContextRange());
      myCounterProtocolSessionSettings = new Property<CounterProtocolSessionSettings>(nameof(MonitoringSettingsService), LoadSettings());
      // Each reload builds a whole new settings object and replaces the property value; the old
      // object is not patched.
      SubscribeSettingsUpdate(lifetime, settingsStore, myBoundSettings, () => { myCounterProtocolSessionSettings.SetValue(LoadSettings()); });
    }

    private void SubscribeSettingsUpdate(Lifetime lifetime, ISettingsStore settingsStore, IContextBoundSettingsStoreLive boundSettings, Action update) {
      // Schema entries are resolved once here, so the handler only has to compare them with each
      // notification's changed entries.
      var countersExpr = settingsStore.Schema.GetIndexedEntry(MonitoringSettings.CountersExpr);
      var counterProvidersGuids = settingsStore.Schema.GetIndexedEntry(MonitoringSettings.CounterProvidersGuidsExpr);
      var metricsExpr = settingsStore.Schema.GetIndexedEntry(MonitoringSettings.MetricsExpr);
      var countersRefreshIntervalExpr = settingsStore.Schema.GetScalarEntry(MonitoringSettings.CountersRefreshIntervalExpr);
      var maxTimeSeriesExpr = settingsStore.Schema.GetScalarEntry(MonitoringSettings.MaxTimeSeriesExpr);
      var maxHistogramsExpr = settingsStore.Schema.GetScalarEntry(MonitoringSettings.MaxHistogramsExpr);

      // Changes to any other settings entry are ignored, so a new field added to the snapshot also
      // needs its entry added to this check.
      boundSettings.Changed.Advise(lifetime, args => {
        if (args.ChangedEntries.Contains(countersExpr) ||
            args.ChangedEntries.Contains(counterProvidersGuids) ||
            args.ChangedEntries.Contains(metricsExpr) ||
            args.ChangedEntries.Contains(countersRefreshIntervalExpr) ||
            args.ChangedEntries.Contains(maxTimeSeriesExpr) ||
            args.ChangedEntries.Contains(maxHistogramsExpr)) {
          // The reload is queued rather than run inline, and its task is not awaited, so the
          // property updates some time after the notification.
          myLocks.StartMainRead(lifetime, update).NoAwait();
        }
      });
    }

    private CounterProtocolSessionSettings LoadSettings() {
      return new CounterProtocolSessionSettings(
        myBoundSettings.GetValue(MonitoringSettings.CountersRefreshIntervalExpr),
        EnumEnabledSettings(MonitoringSettings.CountersExpr)
          .ToList(),
        EnumCounterProvidersGuids()
          .ToDictionary(x => x.Key, x => x.Value),
        EnumEnabledSettings(MonitoringSettings.MetricsExpr)
          .ToList(),
        myBoundSettings.GetValue(MonitoringSettings.MaxTimeSeriesExpr),
        myBoundSettings.GetValue(MonitoringSettings.MaxHistogramsExpr)
      );
    }

    /// <summary>
    /// Yields keys whose flag is true and whose key is not null or empty; for cpu=true, gc=false
    /// and an empty key set to true, only cpu is returned.
    /// </summary>
    private IEnumerable<string> EnumEnabledSettings(Expression<Func<MonitoringSettings, IIndexedEntry<string, bool>>> expr) {
      var settingsEntry = myBoundSettings.Schema.GetIndexedEntry(expr);
      var indexedValues = myBoundSettings.EnumIndexedValues(settingsEntry);
      foreach (var (key, value) in indexedValues)
        if ((bool)value && !string.IsNullOrEmpty((string)key))
          yield return (string)key;
    }

    /// <summary>
    /// Returns every stored pair unfiltered, cast to a string key and a Guid value, which
    /// LoadSettings turns into a dictionary.
    /// </summary>
    private IEnumerable<KeyValuePair<string, Guid>> EnumCounterProvidersGuids() {
      var settingsEntry = myBoundSettings.Schema.GetIndexedEntry(MonitoringSettings.CounterProvidersGuidsExpr);
      var indexedValues = myBoundSettings.EnumIndexedValues(settingsEntry);
      foreach (var (key, value) in indexedValues)
        yield return new KeyValuePair<string, Guid>((string)key, (Guid)value);
    }

    public IProperty<CounterProtocolSessionSettings> CounterProtocolSessionSettings => myCounterProtocolSessionSettings;
  }
}
