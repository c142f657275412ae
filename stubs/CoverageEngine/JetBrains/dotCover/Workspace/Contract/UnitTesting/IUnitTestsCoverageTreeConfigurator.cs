// Stand-in for the coverage core's configurator of a snapshot's coverage tree by tests: which
// group of the snapshot the tree counts (all tests, a session's tests, chosen tests of a session).
using System.Threading.Tasks;

namespace JetBrains.dotCover.Workspace.Contract.UnitTesting
{
  public interface IUnitTestsCoverageTreeConfigurator
  {
    Task SetTotalGroupAsActiveAsync();

    /// <summary>The total of the session with this id (null: of no session).</summary>
    Task SetUnitTestSessionTotalGroupAsActiveAsync(string sessionId);

    Task SetActiveElementsAsync(string sessionId, string[] elementIds);
  }
}
