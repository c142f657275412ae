// Stand-in for the vendor platform's NuGetRestoreOutputPathResolver: where a project's restore
// writes its output (the SDK's default, the `obj` folder beside the project file), and whether the
// MSBuild that loads the projects is new enough to name it (MSBuildProjectExtensionsPath, from 15.5).
// The IDE's resolver derives from it and is the component.
using System;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.Common
{
  public class NuGetRestoreOutputPathResolver
  {
    private readonly IMsBuildVersionResolver myVersionResolver;

    public NuGetRestoreOutputPathResolver(IMsBuildVersionResolver versionResolver) { myVersionResolver = versionResolver; }

    public VirtualFileSystemPath GetRestoreOutputSystemPath(IProject project) => project.ProjectFileLocation.Directory / "obj";

    protected bool IsNewMsBuild() => myVersionResolver.GetMsBuildVersion() >= new Version(15, 5);
  }
}
