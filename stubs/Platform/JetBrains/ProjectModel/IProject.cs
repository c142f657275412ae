// Stand-in for the vendor platform's IProject: a project of the solution (the IDE's project model,
// a host: the projects that the solution host loads from the solution folder).
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public interface IProject : IProjectItem
  {
    Guid Guid { get; }
    VirtualFileSystemPath ProjectFileLocation { get; }
    IProjectFile ProjectFile { get; }
    IProjectProperties ProjectProperties { get; }
    IReadOnlyCollection<TargetFrameworkId> TargetFrameworkIds { get; }
    bool IsDotNetCoreProject();
    IEnumerable<IProjectFile> GetAllProjectFiles();
    IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location);
  }
}
