// Stand-in for the vendor platform's solution structure: the project marks that the solution host
// found.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class SolutionStructureContainer : ISolutionStructureContainer
  {
    private readonly List<IProjectMark> myMarks = new List<IProjectMark>();

    public void Add(IProjectMark mark)
    {
      lock (myMarks) myMarks.Add(mark);
    }

    /// <summary>Puts the mark of a renamed project in place of its old one.</summary>
    public void Replace(IProjectMark oldMark, IProjectMark newMark)
    {
      lock (myMarks) myMarks[myMarks.IndexOf(oldMark)] = newMark;
    }

    public void Remove(IProjectMark mark)
    {
      lock (myMarks) myMarks.Remove(mark);
    }

    public IEnumerable<IProjectMark> GetProjectsByName(string name)
    {
      lock (myMarks) return myMarks.Where(m => m.Name == name).ToList();
    }

    public IEnumerable<IProjectMark> GetProjectsByGuid(Guid guid)
    {
      lock (myMarks) return myMarks.Where(m => m.Guid == guid).ToList();
    }

    public IEnumerable<IProjectMark> GetProjectsByLocation(VirtualFileSystemPath location)
    {
      lock (myMarks) return myMarks.Where(m => m.Location == location).ToList();
    }
  }
}
