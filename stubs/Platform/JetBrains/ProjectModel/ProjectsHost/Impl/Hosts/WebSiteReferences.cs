// Stand-in for the vendor platform's WebSiteReferences: what a web site takes from the projects it
// references.
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl.Hosts
{
  public static class WebSiteReferences
  {
    /// <summary>The assembly that the referenced project's build writes (for its first target framework), empty if none.</summary>
    public static VirtualFileSystemPath GetReferenceOutputFilePath(IProject project)
    {
      var framework = project.TargetFrameworkIds.FirstOrDefault();
      return framework == null ? VirtualFileSystemPath.GetEmptyPathFor(project.ProjectFileLocation.InteractionContext) : project.GetOutputFilePath(framework);
    }
  }
}
