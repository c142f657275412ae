/*
 * Reports usage statistics about monitoring settings: how many counter and metric entries exist
 * and how many are enabled, plus the diagnostic tools switch state when it is known. The
 * constructor registers one event group and its events, which GetGroup exposes. GetMetricsAsync
 * reads the settings inside a background read tied to the given lifetime and returns the matching
 * metric events as a set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.FeaturesStatistics;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.DPA.Ide.Core.Monitoring.Settings
{
  [Localizable(false)]
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class MonitoringSettingsUsagesCollector : SolutionUsagesCollector
  {
    private readonly ISettingsStore mySettingsStore;
    private readonly ISolution mySolution;
    private readonly EventLogGroup myGroup;
    private readonly EventId2<int, int> myCountersCount;
    private readonly EventId2<int, int> myMetricsCount;
    private readonly EventId1<bool> myDiagnosticToolsEnabled;
    /// <summary>
    /// Null when no diagnostic tool switch component is supplied, and then the
    /// diagnostic_tools_enabled event is never reported.
    /// </summary>
    [CanBeNull] private readonly IViewableProperty<bool> myIsDiagnosticToolEnabled;

    public MonitoringSettingsUsagesCollector(FeatureUsageLogger featureUsageLogger, ISettingsStore settingsStore, ISolution solution, [CanBeNull] IDiagnosticToolSwitchComponent diagnosticToolSwitchComponent = null)
    {
      mySettingsStore = settingsStore;
      mySolution = solution;
      myIsDiagnosticToolEnabled = diagnosticToolSwitchComponent?.IsDiagnosticToolEnabled;
      myGroup = new EventLogGroup("dotnet.dpa.monitoring.settings", "monitoring indexed settings", 2, featureUsageLogger);
      // Both count events share these two fields, so each reports its total count first and its
      // enabled count second.
      var totalCountField = EventFields.Int("total_count", "Total entries count");
      var enabledCountField = EventFields.Int("enabled_count", "Enabled entries count");
      myCountersCount = myGroup.RegisterEvent("Counters", "Counters settings", totalCountField, enabledCountField);
      myMetricsCount = myGroup.RegisterEvent("Metrics", "Metrics settings", totalCountField, enabledCountField);
      myDiagnosticToolsEnabled = myGroup.RegisterEvent("diagnostic_tools_enabled", "Is VS diagnostic tools enabled",
      EventFields.Boolean("isEnabled", "is enabled"));
    }

    public override async Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime)
    {
      // The settings are read and the result set is built inside a background read tied to the
      // lifetime.
      return await lifetime.StartBackgroundRead<ISet<MetricEvent>>(() =>
      {
        // Binds the store to the solution's data context at both ends of the range, so indexed
        // values are read as seen from the solution, and the binding lives as long as the
        // lifetime.
        var contextBoundSettingsStore =
          mySettingsStore.BindToContextLive(
            lifetime,
            ContextRange.Custom(
              mySolution.ToDataContext(),
              mySolution.ToDataContext()
            )
          );

        // Each entry maps a string key to a bool, and only true values count as enabled; for
        // example, {a:true, b:false, c:true} gives a total of 3 and an enabled count of 2.
        var countersIndexedSettings = mySettingsStore.Schema.GetIndexedEntry<MonitoringSettings, string, bool>(MonitoringSettings.CountersExpr);
        var countersValues = contextBoundSettingsStore.EnumIndexedValues(countersIndexedSettings, null);
        var totalCounters = countersValues.Count;
        var enabledCounters = countersValues.Count(pair => (bool)pair.Value);

        var metricsIndexedSettings = mySettingsStore.Schema.GetIndexedEntry<MonitoringSettings, string, bool>(MonitoringSettings.MetricsExpr);
        var metricsValues = contextBoundSettingsStore.EnumIndexedValues(metricsIndexedSettings, null);
        var totalMetrics = metricsValues.Count;
        var enabledMetrics = metricsValues.Count(pair => (bool)pair.Value);

        var settings = new HashSet<MetricEvent>
        {
          myCountersCount.Metric(totalCounters, enabledCounters),
          myMetricsCount.Metric(totalMetrics, enabledMetrics)
        };

        // The diagnostic event is added only when the switch exists and holds a value; otherwise
        // an empty array adds nothing and the set keeps just the two count events.
        var diagSettings = myIsDiagnosticToolEnabled != null && myIsDiagnosticToolEnabled.HasValue()
          ? new[] { myDiagnosticToolsEnabled.Metric(myIsDiagnosticToolEnabled.Value) }
          : new MetricEvent[0];
        // Concat followed by ToSet builds a new set that replaces the one above.
        settings = settings.Concat(diagSettings).ToSet();
        return settings;
      });
    }

    public override EventLogGroup GetGroup() => myGroup;
  }
}
