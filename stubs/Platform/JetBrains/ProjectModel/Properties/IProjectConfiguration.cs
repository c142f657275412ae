// Stand-in for the vendor platform's IProjectConfiguration: the evaluated properties of a project
// for one target framework.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectConfiguration
  {
    TargetFrameworkId TargetFrameworkId { get; }
    IReadOnlyDictionary<string, string> PropertiesCollection { get; }
  }
}
