// Stand-in for the vendor platform's IProjectMark: a project as the solution's structure names it
// (its name, project file and guid), whether or not the project is loaded.
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectMark
  {
    string Name { get; }
    VirtualFileSystemPath Location { get; }
    Guid Guid { get; }
  }
}
