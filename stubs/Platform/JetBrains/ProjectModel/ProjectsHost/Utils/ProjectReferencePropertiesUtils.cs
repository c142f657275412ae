// Stand-in for the vendor platform's ProjectReferencePropertiesUtils: the search descriptor of the
// project that a ProjectReference item names (its project file, relative to the referencing
// project's folder).
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.Search;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Utils
{
  public static class ProjectReferencePropertiesUtils
  {
    public static IProjectSearchDescriptor ToProjectSearchDescriptor(MsBuildProjectItem item, VirtualFileSystemPath projectDirectory,
      VirtualFileSystemPath projectLocation, ILogger logger) =>
      new ByLocation(VirtualFileSystemPath.ParseRelativelyTo(item.EvaluatedInclude, projectDirectory));

    private sealed record ByLocation(VirtualFileSystemPath ProjectFileLocation) : IProjectSearchDescriptor;
  }
}
