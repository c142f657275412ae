using System.Linq;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.CodeGenMisc
{
  /// <summary>
  /// The folder that a project's restore installed its packages in, the parent of each package's
  /// own folder.
  /// </summary>
  public sealed class NuGetPackagesParent
  {
    public NuGetPackagesParent(VirtualFileSystemPath installationDirectory) { InstallationDirectory = installationDirectory; }

    public VirtualFileSystemPath InstallationDirectory { get; }
  }

  public static class NuGetUtil
  {
    /// <summary>
    /// The first package folder of the project's last restore; null for a project that is not
    /// restored, so that the generator looks where NuGet's settings say.
    /// </summary>
    [CanBeNull]
    public static NuGetPackagesParent FindNugetPackageParent([NotNull] IProject project)
    {
      var folder = project.GetSolution().GetComponent<NuGetLockFileTracker>().GetLockFileInfoForProject(project)?.PackageFolderPaths.FirstOrDefault();
      return folder == null ? null : new NuGetPackagesParent(VirtualFileSystemPath.Parse(folder, InteractionContext.SolutionContext));
    }
  }
}
