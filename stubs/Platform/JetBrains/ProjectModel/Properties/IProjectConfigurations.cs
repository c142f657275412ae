// Stand-in for the vendor platform's IProjectConfigurations: a project's active configurations, one
// per target framework.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectConfigurations
  {
    IEnumerable<IProjectConfiguration> Configurations { get; }
    IProjectConfiguration TryGetConfiguration(TargetFrameworkId targetFrameworkId);
    IEnumerable<TargetFrameworkId> TargetFrameworkIds => System.Linq.Enumerable.Select(Configurations, c => c.TargetFrameworkId);
  }
}
