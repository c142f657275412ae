<<<<<<< HEAD
// Stand-in for the vendor platform's IProjectMark: what the solution knows of a project before and
// apart from loading it: its name, project file, id and type.
=======
// Stand-in for the vendor platform's IProjectMark: a project as the solution's structure names it
// (its name, project file and guid), whether or not the project is loaded.
>>>>>>> task-005d
using System;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectMark
  {
    string Name { get; }
    VirtualFileSystemPath Location { get; }
    Guid Guid { get; }
<<<<<<< HEAD
    Guid TypeGuid { get; }
=======
>>>>>>> task-005d
  }
}
