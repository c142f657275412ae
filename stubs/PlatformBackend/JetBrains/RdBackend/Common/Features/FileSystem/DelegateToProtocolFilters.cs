// Stand-in for the vendor platform's filters of the writes that the IDE makes for the backend:
// those under the solution's folder, which the IDE's file system tracks.
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.FileSystem
{
  [SolutionComponent]
  public class DelegateToProtocolFilters
  {
    private readonly ISolution mySolution;

    public DelegateToProtocolFilters(ISolution solution) { mySolution = solution; }

    public bool ShouldDelegate(VirtualFileSystemPath path) => path.StartsWith(mySolution.SolutionDirectory);
  }
}
