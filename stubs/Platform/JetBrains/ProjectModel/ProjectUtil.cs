// Stand-in for the vendor platform's ProjectUtil: whether a project is one of the solution's own.
namespace JetBrains.ProjectModel
{
  public static class ProjectUtil
  {
    public static bool IsProjectFromUserView(IProject project) => project.IsProjectFromUserView();
  }
}
