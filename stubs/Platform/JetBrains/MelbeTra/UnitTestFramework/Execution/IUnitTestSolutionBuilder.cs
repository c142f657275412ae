// Stand-in for the vendor platform's IUnitTestSolutionBuilder: the builder of test runs' projects,
// which tells the builds it started.
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public interface IUnitTestSolutionBuilder
  {
    bool IsOwnBuild(SolutionBuilderRequest request);
  }
}
