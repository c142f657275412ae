// Stand-in for the vendor platform's SolutionBuilderControllerPrototype: the controller of the solution's builder that the incremental build engine drives (a part of the platform's
// incremental build engine, which is not rebuilt here).
using JetBrains.ProjectModel;

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype
{
  [SolutionComponent]
  public class SolutionBuilderControllerPrototype
  {
  }
}
