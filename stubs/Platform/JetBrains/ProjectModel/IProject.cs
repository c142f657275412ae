// Stand-in for the vendor platform's IProject: a project of the solution, as the project model read
// it from its project file (a host of the IDE's project model).
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public interface IProject : IProjectFolder
  {
    bool IsDotNetCoreProject();
    Guid Guid { get; }
    VirtualFileSystemPath ProjectFileLocation { get; }
    IReadOnlyList<TargetFrameworkId> TargetFrameworkIds { get; }
    IProjectProperties ProjectProperties { get; }
    ProjectKind Kind => ProjectProperties.ProjectKind;
    /// <summary>Whether the project is loaded (the stand-in project model holds loaded projects only).</summary>
    bool IsOpened => true;
    /// <summary>The file that the project's build writes for a target framework, empty if it writes none.</summary>
    VirtualFileSystemPath GetOutputFilePath(TargetFrameworkId targetFrameworkId);
    IProjectFile ProjectFile { get; }
    IEnumerable<IProjectFile> GetAllProjectFiles();
    IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location);
  }
}
