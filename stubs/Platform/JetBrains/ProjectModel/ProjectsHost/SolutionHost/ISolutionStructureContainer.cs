// Stand-in for the vendor platform's ISolutionStructureContainer: the project marks of the solution.
using System;
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionStructureContainer
  {
    IEnumerable<IProjectMark> GetProjectsByGuid(Guid guid);
  }
}
