// Stand-in for the vendor platform's NuGetRestoreOutputPathResolver: where a project's restore
// writes its output (the SDK's default, the `obj` folder beside the project file).
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.Common
{
  [SolutionComponent]
  public class NuGetRestoreOutputPathResolver
  {
    public VirtualFileSystemPath GetRestoreOutputSystemPath(IProject project) => project.ProjectFileLocation.Directory / "obj";
  }
}
