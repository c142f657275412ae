// Stand-in for the vendor platform's AppConfigUtil: the application configuration file of a project
// (App.config in its folder).
using JetBrains.Util;

namespace JetBrains.ProjectModel.Properties
{
  public static class AppConfigUtil
  {
    public static VirtualFileSystemPath GetDefaultAppConfigPath(IProject project) => project.Location.Combine("App.config");
  }
}
