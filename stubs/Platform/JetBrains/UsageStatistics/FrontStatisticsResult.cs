// Stand-in for the vendor platform's FrontStatisticsResult: what a usage-statistics session of the
// solution saw.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics
{
  public sealed class FrontStatisticsResult
  {
    public FrontStatisticsResult(string gapId, List<string> technologies, List<string> targetFrameworks, int projectFiles)
    {
      GapId = gapId;
      Technologies = technologies;
      TargetFrameworks = targetFrameworks;
      ProjectFiles = projectFiles;
    }

    public string GapId { get; }
    public List<string> Technologies { get; }
    public List<string> TargetFrameworks { get; }
    public int ProjectFiles { get; }
  }
}
