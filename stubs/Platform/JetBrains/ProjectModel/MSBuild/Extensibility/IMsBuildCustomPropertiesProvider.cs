// Stand-in for the vendor platform's IMsBuildCustomPropertiesProvider: properties that a build of
// the solution's projects passes to MSBuild.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.MSBuild.Extensibility
{
  public interface IMsBuildCustomPropertiesProvider
  {
    IReadOnlyDictionary<string, string> GetGlobalProperties();
    IReadOnlyDictionary<string, string> GetProjectProperties(IProject project, IReadOnlyDictionary<string, string> contextProperties, bool isBuildBeforeDeploy);
  }
}
