// Stand-in for the coverage core's configurator of a workspace's coverage tree by tests: it keeps
// which group the tree counts; the engine that would count the snapshot's coverage by it is native
// and not here.
using System.Threading.Tasks;

namespace JetBrains.dotCover.Workspace.Contract.UnitTesting
{
  public sealed class UnitTestsCoverageTreeConfigurator : IUnitTestsCoverageTreeConfigurator
  {
    /// <summary>The session whose tests the tree counts; null: all tests, or no session.</summary>
    public string SessionId { get; private set; }

    /// <summary>The chosen tests of the session; null: all its tests.</summary>
    public string[] ElementIds { get; private set; }

    public Task SetTotalGroupAsActiveAsync() => Set(null, null);

    public Task SetUnitTestSessionTotalGroupAsActiveAsync(string sessionId) => Set(sessionId, null);

    public Task SetActiveElementsAsync(string sessionId, string[] elementIds) => Set(sessionId, elementIds);

    private Task Set(string sessionId, string[] elementIds)
    {
      lock (this)
      {
        SessionId = sessionId;
        ElementIds = elementIds;
      }
      return Task.CompletedTask;
    }
  }
}
