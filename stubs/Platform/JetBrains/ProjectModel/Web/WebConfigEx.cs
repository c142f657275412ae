// Stand-in for the vendor platform's helpers of web projects: the main Web.config of a project.
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Web
{
  public static class WebConfigEx
  {
    /// <summary>The Web.config file at the top of the project, null where the project has none.</summary>
    public static IProjectFile GetMainWebConfig(this IProject project) =>
      project.FindProjectItemsByLocation(project.Location.Combine("Web.config")).OfType<IProjectFile>().FirstOrDefault();
  }
}
