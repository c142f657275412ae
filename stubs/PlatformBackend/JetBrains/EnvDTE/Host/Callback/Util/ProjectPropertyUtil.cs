// Stand-in for the vendor platform's DTE helper that reads a property of a project as the
// development environment's automation asks for it: the project's own property, else one of the
// properties MSBuild defines of every project; null when it has none.
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.EnvDTE.Host.Callback.Util
{
  public static class ProjectPropertyUtil
  {
    public static Task<string> GetPropertyAsync(this IProject project, Lifetime lifetime, string propertyName)
    {
      var configuration = project.ProjectProperties.GetActiveConfigurations().FirstOrDefault();
      if (configuration != null && configuration.PropertiesCollection.TryGetValue(propertyName, out var value))
        return Task.FromResult(value);
      var file = project.ProjectFileLocation.FullPath;
      return Task.FromResult(propertyName switch
      {
        "MSBuildProjectName" or "ProjectName" => Path.GetFileNameWithoutExtension(file),
        "MSBuildProjectFullPath" or "ProjectPath" => file,
        "MSBuildProjectDirectory" => Path.GetDirectoryName(file),
        "MSBuildProjectFile" or "ProjectFileName" => Path.GetFileName(file),
        "MSBuildProjectExtension" or "ProjectExt" => Path.GetExtension(file),
        _ => null
      });
    }
  }
}
