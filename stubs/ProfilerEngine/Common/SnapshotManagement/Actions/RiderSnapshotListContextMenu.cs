// Stand-in for the context menu of the IDE's list of recent snapshots, named as the place of its actions.
namespace JetBrains.Common.SnapshotManagement.Actions
{
  public class RiderSnapshotListContextMenu
  {
  }
}
