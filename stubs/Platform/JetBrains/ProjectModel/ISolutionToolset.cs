// Stand-in for the vendor platform's ISolutionToolset: the build tool that the solution builds with.
using JetBrains.ProjectModel.BuildTools;

namespace JetBrains.ProjectModel
{
  public interface ISolutionToolset
  {
    IBuildTool GetBuildTool();
  }
}
