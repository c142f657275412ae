// Stand-in for the vendor platform's IViewableProjectsCollection: the projects of the solution, for
// viewers that follow each while it is there.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel
{
  public interface IViewableProjectsCollection
  {
    ViewableSet<IProject> Projects { get; }
  }
}
