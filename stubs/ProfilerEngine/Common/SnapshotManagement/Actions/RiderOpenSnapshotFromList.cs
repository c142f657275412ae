// Stand-in for the action that opens a snapshot of the IDE's list of recent snapshots, named as the
// place of the actions that follow it in the list's context menu.
namespace JetBrains.Common.SnapshotManagement.Actions
{
  public class RiderOpenSnapshotFromList
  {
  }
}
