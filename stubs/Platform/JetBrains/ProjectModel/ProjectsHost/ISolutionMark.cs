// Stand-in for the vendor platform's ISolutionMark: what the solution's structure is read from (its
// solution file, or a folder of project files), with the configurations of the solution.
using System.Collections.Generic;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface ISolutionMark
  {
    string Name { get; }
    /// <summary>The solution file, or the folder of a solution without one.</summary>
    VirtualFileSystemPath Location { get; }
    VirtualFileSystemPath Directory { get; }
    ISolutionConfigurationAndPlatformStore ConfigurationAndPlatformStore { get; }
    ISolutionConfigurationAndPlatform ActiveConfigurationAndPlatform { get; set; }
    IReadOnlyCollection<VirtualFileSystemPath> GetProjectLocations();
  }
}
