// Stand-in for the vendor platform's IProjectMark: what the solution knows of a project before and
// apart from loading it: its name, project file, id and type.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectMark
  {
    string Name { get; }
    VirtualFileSystemPath Location { get; }
    Guid Guid { get; }
    Guid TypeGuid { get; }
    bool IsSolutionFolder => TypeGuid == ProjectTypesGuid.SolutionFolder;
    /// <summary>The marks nested in this one (the stand-in's solution structure nests no project in a solution folder).</summary>
    System.Collections.Generic.IEnumerable<IProjectMark> Children => System.Array.Empty<IProjectMark>();
  }
}
