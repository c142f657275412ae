// Stand-in for the vendor platform's IProjectTechnologyProvider: names the technologies a project
// uses, for the IDE's usage statistics.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.IDE.UsageStatistics
{
  public interface IProjectTechnologyProvider
  {
    IEnumerable<string> GetProjectTechnology(IProject project);
  }
}
