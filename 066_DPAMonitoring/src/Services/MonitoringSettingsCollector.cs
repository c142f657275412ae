/*
 * Reports usage statistics about the monitoring settings of the current solution. The constructor
 * registers one event group holding two events, each carrying a total count and an enabled count.
 * GetMetricsAsync reads the indexed Counters and Metrics entries inside a background read and
 * turns each into one metric event. GetGroup hands the same group to the statistics framework, so
 * the events it registers and the metrics it returns stay consistent.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DPA.Monitoring.Settings;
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


namespace DPA.Monitoring.Services
{
  [Localizable(false)]
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class MonitoringSettingsCollector : SolutionUsagesCollector
  {
    private readonly ISettingsStore mySettingsStore;
    private readonly ISolution mySolution;
    private readonly EventLogGroup myGroup;
    private readonly EventId2<int, int> myСountersCount;
    private readonly EventId2<int, int> myMetricsCount;

    public MonitoringSettingsCollector(FeatureUsageLogger featureUsageLogger, ISettingsStore settingsStore,
      ISolution solution)
    {
      mySettingsStore = settingsStore;
      mySolution = solution;
      myGroup = new EventLogGroup("dotnet.dpa.monitoring.settings", "monitoring indexed settings", 1,
        featureUsageLogger);
      // Both events reuse these two field definitions, so the Counters and Metrics payloads share
      // one shape: total first, then enabled.
      var totalCountField = EventFields.Int("total_count", "Total entries count");
      var enabledCountField = EventFields.Int("enabled_count", "Enabled entries count");
      myСountersCount = myGroup.RegisterEvent("Counters", "Counters settings", totalCountField, enabledCountField);
      myMetricsCount = myGroup.RegisterEvent("Metrics", "Metrics settings", totalCountField, enabledCountField);
    }

    public override async System.Threading.Tasks.Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime)
    {
      return await ShellLifetimes.StartBackgroundRead(lifetime, () =>
      {
        // The context range starts and ends at the solution's data context, so values are read as
        // the solution sees them. The binding lives only as long as the lifetime passed in.
        var bindToContext = mySettingsStore.BindToContextLive(lifetime,
          ContextRange.Custom(mySolution.ToDataContext(), mySolution.ToDataContext()));

        var schemeEntryCounters = mySettingsStore.Schema.GetIndexedEntry((MonitoringSettings s) => s.Counters);
        var countersDictionary = bindToContext.EnumIndexedValues(schemeEntryCounters);
        var countersCount = countersDictionary.Count;
        // Each indexed value is a bool, so this counts the entries that are switched on. For
        // example, three stored counters with two set to true give 3 and 2.
        var countersEnabledCount = countersDictionary.Count(pair => (bool) pair.Value);

        var schemeEntryMetrics = mySettingsStore.Schema.GetIndexedEntry((MonitoringSettings s) => s.Metrics);
        var metricsDictionary = bindToContext.EnumIndexedValues(schemeEntryMetrics);
        var metricsCount = metricsDictionary.Count;
        var metricsEnabledCount = metricsDictionary.Count(pair => (bool) pair.Value);

        // The set always holds exactly two events, one per registered event, each with its total
        // and enabled counts.
        return new HashSet<MetricEvent>
        {
          myСountersCount.Metric(countersCount, countersEnabledCount),
          myMetricsCount.Metric(metricsCount, metricsEnabledCount),
        };
      }, true);
    }

    public override EventLogGroup GetGroup()
    {
      return myGroup;
    }
  }
}
