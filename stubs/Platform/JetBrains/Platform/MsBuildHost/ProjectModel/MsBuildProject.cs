// Stand-in for the vendor platform's MsBuildProject: a project as the MSBuild host evaluated it, one
// part per evaluation (target framework) of its project file.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildProject
  {
    public MsBuildProject(VirtualFileSystemPath projectFilePath, IReadOnlyList<MsBuildProjectPart> parts)
    {
      ProjectFilePath = projectFilePath;
      Parts = parts;
    }

    public VirtualFileSystemPath ProjectFilePath { get; }
    public IReadOnlyList<MsBuildProjectPart> Parts { get; }
  }
}
