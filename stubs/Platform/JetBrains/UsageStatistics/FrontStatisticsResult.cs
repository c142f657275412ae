// Stand-in for the vendor platform's result of a session of the usage statistics: the session's
// id and what the solution used.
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
