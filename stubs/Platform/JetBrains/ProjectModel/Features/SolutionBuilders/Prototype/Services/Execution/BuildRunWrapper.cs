// Stand-in for the vendor platform's BuildRunWrapper: what a build runs inside of (a part of the platform's
// incremental build engine, which is not rebuilt here).
using JetBrains.ProjectModel;

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution
{
  [SolutionComponent]
  public class BuildRunWrapper : IBuildRunWrapper
  {
  }
}
