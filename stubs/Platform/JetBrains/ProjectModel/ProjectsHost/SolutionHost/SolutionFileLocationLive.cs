// Stand-in for the vendor platform's SolutionFileLocationLive: the solution's folder, as a
// property that follows where the solution file is.
using JetBrains.Collections.Viewable;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  [SolutionInstanceComponent]
  public class SolutionFileLocationLive
  {
    public SolutionFileLocationLive(ISolution solution) =>
      SolutionDirectory = new ViewableProperty<VirtualFileSystemPath>(solution.SolutionDirectory);

    public IViewableProperty<VirtualFileSystemPath> SolutionDirectory { get; }
  }
}
