// Stand-in for the vendor platform's ISolutionStructureContainer: the project marks of the solution.
<<<<<<< HEAD
using System;
using System.Collections.Generic;
=======
using System.Collections.Generic;
using JetBrains.Util;
>>>>>>> task-005d

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionStructureContainer
  {
<<<<<<< HEAD
    IEnumerable<IProjectMark> GetProjectsByGuid(Guid guid);
=======
    IEnumerable<IProjectMark> GetProjectsByLocation(VirtualFileSystemPath location);
>>>>>>> task-005d
  }
}
