// Stand-in for the vendor platform's ISolutionStructureContainer: the project marks of the solution.
using System;
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionStructureContainer
  {
    IEnumerable<IProjectMark> GetProjectsByName(string name);
    IEnumerable<IProjectMark> GetProjectsByGuid(Guid guid);
    IEnumerable<IProjectMark> GetProjectsByLocation(VirtualFileSystemPath location);
  }
}
