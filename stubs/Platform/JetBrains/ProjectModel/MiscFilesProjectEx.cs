// Stand-in for the vendor platform's test of the solution's project of miscellaneous files. The
// stand-in's files of no project have no project, so that absence counts as that project.

namespace JetBrains.ProjectModel
{
  public static class MiscFilesProjectEx
  {
    public static bool IsMiscFilesProject(this IProject project) => project == null || project is IMiscFilesProject;
    public static bool IsMiscProjectItem(this IProjectItem projectItem) => projectItem.GetProject().IsMiscFilesProject();
  }
}
