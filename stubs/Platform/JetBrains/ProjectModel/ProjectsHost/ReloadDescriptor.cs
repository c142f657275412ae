// Stand-in for the vendor platform's reload descriptor of the project model's synchronizer: a
// project mark to load anew, with the marks of its child projects.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public sealed class ReloadDescriptor
  {
    public ReloadDescriptor(IProjectMark projectMark, IEnumerable<ChildProjectMark> childrenProjectMarks)
    {
      ProjectMark = projectMark;
      ChildrenProjectMarks = new HashSet<ChildProjectMark>(childrenProjectMarks);
    }

    public IProjectMark ProjectMark { get; }
    public ISet<ChildProjectMark> ChildrenProjectMarks { get; }
  }
}
