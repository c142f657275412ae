// Stand-in for the vendor platform's AppConfigUtil: the application configuration file of a project
// (App.config in its folder).
using JetBrains.Util;

namespace JetBrains.ProjectModel.Properties
{
  public static class AppConfigUtil
  {
    public static VirtualFileSystemPath GetDefaultAppConfigPath(IProject project) => project.Location.Combine("App.config");

    /// <summary>The project's App.config file, null where the project has none.</summary>
    public static IProjectFile FindDefaultAppConfig(this IProject project) =>
      System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<IProjectFile>(project.FindProjectItemsByLocation(GetDefaultAppConfigPath(project))));
  }
}
