/*
 * Reports usage statistics on the monitoring settings: for the counters and the metrics indexed
 * settings, it counts how many entries exist and how many are set to true. The constructor
 * registers one event log group holding two events that share the same two integer fields.
 * GetMetricsAsync reads the settings during a background read and returns one event per setting,
 * and GetGroup exposes that same group.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.FeaturesStatistics;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Settings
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
    
    public MonitoringSettingsUsagesCollector(FeatureUsageLogger featureUsageLogger, ISettingsStore settingsStore, ISolution solution)
    {
      mySettingsStore = settingsStore;
      mySolution = solution;
      
      myGroup = new EventLogGroup("dotnet.dpa.monitoring.settings", "monitoring indexed settings", 1, featureUsageLogger);

      // Both events share these two field objects, so each reports its total first and its enabled
      // count second.
      var totalEntriesCountField = EventFields.Int("total_count", "Total entries count");
      var countFieldEnabled = EventFields.Int("enabled_count", "Enabled entries count");

      myCountersCount = myGroup.RegisterEvent("Counters", "Counters settings", totalEntriesCountField, countFieldEnabled);
      myMetricsCount = myGroup.RegisterEvent("Metrics", "Metrics settings", totalEntriesCountField, countFieldEnabled);
    }

    public override async Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime) =>
      await ShellLifetimes.StartBackgroundRead(lifetime, () =>
      {
        // The settings are bound live for the given lifetime, using the solution's data context as
        // both ends of the range, so the values read are the ones in effect for this solution.
        var contextBound = mySettingsStore.BindToContextLive(lifetime, ContextRange.Custom(mySolution.ToDataContext(), mySolution.ToDataContext()));

        // COUNTERS
        var countersIndexedEntry = mySettingsStore.Schema.GetIndexedEntry<MonitoringSettings, string, bool>(
          MonitoringSettings.CountersExpr);

        var enabledCountersPerKey = contextBound.EnumIndexedValues(countersIndexedEntry);

        var countersTotal = enabledCountersPerKey.Count;
        // The total counts every stored entry whatever its value, while this counts only entries
        // whose value is true; three entries with two true give (3, 2).
        var countersEnabledTotal = enabledCountersPerKey.Count(pair => (bool) pair.Value);


        // METRICS
        var metricsIndexedEntry = mySettingsStore.Schema.GetIndexedEntry<MonitoringSettings, string, bool>(
          MonitoringSettings.MetricsExpr);

        var enabledMetricsPerKey = contextBound.EnumIndexedValues(metricsIndexedEntry);

        var metricsTotal = enabledMetricsPerKey.Count;
        var metricsEnabledTotal = enabledMetricsPerKey.Count(pair => (bool) pair.Value);

        // The arguments follow the field order registered in the constructor, total then enabled.
        return new HashSet<MetricEvent>
        {
          myCountersCount.Metric(countersTotal, countersEnabledTotal),
          myMetricsCount.Metric(metricsTotal, metricsEnabledTotal)
        };
      });

    public override EventLogGroup GetGroup() => myGroup;
  }
}
