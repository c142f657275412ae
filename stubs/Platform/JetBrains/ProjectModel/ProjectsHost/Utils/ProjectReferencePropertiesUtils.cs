// Stand-in for the vendor platform's ProjectReferencePropertiesUtils: the search descriptor of the
// project that a ProjectReference item names (its path relative to the referencing project's folder
// and its Project metadata's GUID).
using System;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.Resolver;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Utils
{
  public static class ProjectReferencePropertiesUtils
  {
    public static ProjectSearchDescriptor ToProjectSearchDescriptor(MsBuildProjectItem item, VirtualFileSystemPath projectDirectory,
      VirtualFileSystemPath projectLocation, ILogger logger)
    {
      var guid = Guid.Empty;
      if (item.GetMetadataValueOrNull("Project") is { } project && !Guid.TryParse(project, out guid))
        logger.Warn($"{projectLocation}: the ProjectReference {item.EvaluatedInclude} names no GUID: {project}");
      return new ProjectSearchDescriptor(VirtualFileSystemPath.ParseRelativelyTo(item.EvaluatedInclude, projectDirectory), guid);
    }
  }
}
