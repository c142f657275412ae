// Stand-in for the vendor platform's ISolutionTechnologyProvider: names the technologies a solution
// uses, for the IDE's usage statistics.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.IDE.UsageStatistics
{
  public interface ISolutionTechnologyProvider
  {
    IEnumerable<string> GetSolutionTechnology(ISolution solution);
  }
}
