using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  /// <summary>
  /// Follows the test sessions some of whose tests ran without their coverage reaching the
  /// solution's coverage.
  /// </summary>
  public interface ISolutionCoverageMissingCoverageInfoTracker
  {
    ICollectionEvents<IUnitTestSession> SessionsWithMissingCoverageInfo { get; }

    /// <summary>
    /// Fires when the coverage of some test came or went.
    /// </summary>
    ISimpleSignal CoverageInfoChanged { get; }

    bool TestCoverageInfoIsMissing(IUnitTestSession session, IUnitTestElement element);
  }
}
