// Stand-in for the vendor platform's search descriptors of projects: a project is found again by
// its project file.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Search
{
  public static class ProjectSearchDescriptorEx
  {
    public static IProjectSearchDescriptor ToProjectSearchDescriptor(this IProject project) => new ByLocation(project.ProjectFileLocation);

    private sealed record ByLocation(VirtualFileSystemPath ProjectFileLocation) : IProjectSearchDescriptor;
  }
}
