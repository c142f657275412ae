// Stand-in for the coverage core's data access components: the snapshot manager.
using JetBrains.Application.Components;
using JetBrains.dotCover.DataAccess.SnapshotCore.Dal;

namespace JetBrains.dotCover.DataAccess.SimpleContainer
{
  public static class DataAccessComponentsFactory
  {
    public static void AddShellComponents(ComponentContainer container) =>
      container.RegisterTypes(new[] { typeof(CoverageSnapshotManager) });
  }
}
