// Stand-in for the vendor platform's MsBuildProjectReferenceOrigin: the MSBuild item that a
// reference of a project comes from.
using JetBrains.Platform.MsBuildHost.ProjectModel;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal
{
  public sealed class MsBuildProjectReferenceOrigin
  {
    public MsBuildProjectReferenceOrigin(MsBuildProjectItem item) { Item = item; }

    public MsBuildProjectItem Item { get; }
  }
}
