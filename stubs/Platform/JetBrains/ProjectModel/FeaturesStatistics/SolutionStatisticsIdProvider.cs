// Stand-in for the vendor platform's SolutionStatisticsIdProvider: adds the solution's anonymized
// id (its cache folder's name, hashed with the recorder's salt) to the data of an event.
using JetBrains.ProjectModel.Caches;
using JetBrains.UsageStatistics.FUS.EventLog;

namespace JetBrains.ProjectModel.FeaturesStatistics
{
  public class SolutionStatisticsIdProvider
  {
    private readonly EventLogConfiguration myConfiguration;
    private readonly SolutionCaches mySolutionCaches;

    public SolutionStatisticsIdProvider(EventLogConfiguration configuration, SolutionCaches solutionCaches)
    {
      myConfiguration = configuration;
      mySolutionCaches = solutionCaches;
    }

    public virtual void EnrichData(FeatureUsageData fud) =>
      fud.SetDataValue("solution", myConfiguration.GetOrCreate(fud.RecorderId).Anonymize(mySolutionCaches.GetCacheFolder().Name));
  }
}
