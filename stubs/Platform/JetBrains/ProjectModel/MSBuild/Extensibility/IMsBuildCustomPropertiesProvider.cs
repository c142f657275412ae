// Stand-in for the vendor platform's IMsBuildCustomPropertiesProvider: properties that a build of
// the solution's projects passes to MSBuild. Its implementers answer what they have (a provider
// of the mobile SDKs' folders answers its properties alone), the rest answers nothing.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.MSBuild.Extensibility
{
  public interface IMsBuildCustomPropertiesProvider
  {
    IReadOnlyDictionary<string, string> GetGlobalProperties() => new Dictionary<string, string>();
    IReadOnlyDictionary<string, string> GetProjectProperties(IProject project, IReadOnlyDictionary<string, string> contextProperties, bool isBuildBeforeDeploy) => new Dictionary<string, string>();
  }
}
