using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  /// <summary>The builds that continuous testing issued itself.</summary>
  public interface IContinuousTestingOwnBuildsRegistry
  {
    bool IsOwnBuild(SolutionBuilderRequest request);
  }
}
