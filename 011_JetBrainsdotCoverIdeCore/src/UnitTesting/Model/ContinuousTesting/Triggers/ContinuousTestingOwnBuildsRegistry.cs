using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Triggers
{
  /// <summary>
  /// The builds continuous testing issued itself: it issues none (its runs build through the unit
  /// test builder), so no build is its own.
  /// </summary>
  [SolutionComponent]
  public class ContinuousTestingOwnBuildsRegistry : IContinuousTestingOwnBuildsRegistry
  {
    public bool IsOwnBuild(SolutionBuilderRequest request) => false;
  }
}
