<<<<<<< HEAD
// Stand-in for the vendor platform's solution structure: the project marks that the solution host
// found.
using System;
using System.Collections.Generic;
using System.Linq;
=======
// Stand-in for the vendor platform's solution structure: the marks of the solution's projects, loaded
// or not.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.Impl;
using JetBrains.Util;
>>>>>>> task-005d

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class SolutionStructureContainer : ISolutionStructureContainer
  {
<<<<<<< HEAD
    private readonly List<IProjectMark> myMarks = new List<IProjectMark>();

    public void Add(IProjectMark mark)
    {
      lock (myMarks) myMarks.Add(mark);
    }

    public IEnumerable<IProjectMark> GetProjectsByGuid(Guid guid)
    {
      lock (myMarks) return myMarks.Where(m => m.Guid == guid).ToList();
    }
=======
    private readonly ISolution mySolution;

    public SolutionStructureContainer(ISolution solution) { mySolution = solution; }

    private IEnumerable<IProjectMark> Marks =>
      mySolution.GetAllProjects().Select(project => project.GetProjectMark()).Where(mark => mark != null)
        .Concat(((mySolution as SolutionElement)?.UnloadedProjects ?? new List<(IProjectMark, string)>()).Select(project => project.Item1));

    public IEnumerable<IProjectMark> GetProjectsByLocation(VirtualFileSystemPath location) => Marks.Where(mark => mark.Location == location).ToList();
>>>>>>> task-005d
  }
}
