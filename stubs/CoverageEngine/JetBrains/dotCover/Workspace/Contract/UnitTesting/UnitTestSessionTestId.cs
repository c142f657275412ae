// Stand-in for the coverage core's id of a test of a unit-test session whose coverage a snapshot
// holds: the test element's persistent id.
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.dotCover.Workspace.Contract.UnitTesting
{
  public sealed class UnitTestSessionTestId
  {
    public UnitTestSessionTestId(UnitTestElementPersistentId persistentElementId) => PersistentElementId = persistentElementId;

    public UnitTestElementPersistentId PersistentElementId { get; }
  }
}
