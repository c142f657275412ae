// Stand-in for the vendor platform's MsBuildRestoreDesignTimeManager: whether the MSBuild host runs the
// restore targets in a project's design-time build (the stand-in host runs no design-time build).
namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public class MsBuildRestoreDesignTimeManager
  {
    public virtual bool EnableRestoreDesignTimeBuild() => false;
  }
}
