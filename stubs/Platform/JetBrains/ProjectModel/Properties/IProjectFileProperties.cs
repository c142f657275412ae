// Stand-in for the vendor platform's IProjectFileProperties: the build action and the metadata of
// a file of a project.
using System.Collections.Generic;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Properties
{
  public interface IProjectFileProperties
  {
    BuildAction GetBuildAction(TargetFrameworkId targetFrameworkId);

    /// <summary>The build action of the file in each target framework of its project.</summary>
    IEnumerable<(TargetFrameworkId First, BuildAction Second)> GetBuildActions();
    IReadOnlyDictionary<string, string> PropertiesCollection { get; }
  }
}
