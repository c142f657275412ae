// Stand-in for the vendor platform's IProjectTechnologyAnalyticsProvider: names the technologies a
// project uses, for the IDE's analytics.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.IDE.UsageStatistics
{
  public interface IProjectTechnologyAnalyticsProvider
  {
    IEnumerable<string> GetProjectTechnology(IProject project);
  }
}
