/*
 * Adds an anonymized project identifier to feature-usage records. EnrichData lets the base fill
 * its fields first. It then takes the current solution's project cache file name, anonymizes it
 * with the event-log configuration for the record's recorder id, and stores the result under the
 * "project" key.
 */
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Caches;
using JetBrains.ProjectModel.FeaturesStatistics;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics.FUS.EventLog;

namespace JetBrains.Rider.Backend.Features.UsageStatistics
{
  [SolutionComponent]
  public class RiderSolutionStatisticsIdProvider : SolutionStatisticsIdProvider
  {
    private readonly EventLogConfiguration myConfiguration;
    private readonly SolutionModel mySolutionModel;

    public RiderSolutionStatisticsIdProvider(EventLogConfiguration configuration,
      SolutionModel solutionModel,
      SolutionCaches solutionCaches)
      : base(configuration, solutionCaches)
    {
      myConfiguration = configuration;
      mySolutionModel = solutionModel;
    }

    public override void EnrichData(FeatureUsageData fud)
    {
      base.EnrichData(fud);

      var projectCacheFileName = mySolutionModel.GetCurrentSolution().ProjectCacheFileName.Value;
      // Anonymize needs a non-null name, so a solution without a cache file name fails this
      // assertion.
      Assertion.Assert(projectCacheFileName != null, "projectCacheFileName != null");
      fud.SetDataValue("project", myConfiguration.GetOrCreate(fud.RecorderId).Anonymize(projectCacheFileName));
    }
  }
}
