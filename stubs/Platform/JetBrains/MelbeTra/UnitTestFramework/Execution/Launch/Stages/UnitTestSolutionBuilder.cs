// Stand-in for the vendor platform's UnitTestSolutionBuilder: the stage of a launch that builds its projects, with the settings that a product gives (the test processes here build their projects themselves).
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Launch.Stages
{
  /// <summary>The product's own builder (derived from this one) is the component.</summary>
  public class UnitTestSolutionBuilder : IUnitTestSolutionBuilder
  {
    public UnitTestSolutionBuilder(Lifetime lifetime, ISolution solution, IShellLocks shellLocks, ISolutionBuilder solutionBuilder)
    {
    }

    /// <summary>It starts no builds of its own here, so none is its own.</summary>
    public bool IsOwnBuild(SolutionBuilderRequest request) => false;

    protected virtual SolutionBuilderRequestAdvancedSettings GetRequestAdvancedSettings(ProjectsToBuild targetProjects) =>
      new SolutionBuilderRequestAdvancedSettings(null, false, false, null, targetProjects.WholeSolution);
  }
}
