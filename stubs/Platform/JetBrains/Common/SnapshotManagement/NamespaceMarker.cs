// Stand-in for the vendor platform's JetBrains.Common.SnapshotManagement namespace, which files
// import for the recent snapshot (here JetBrains.Common.Util.Snapshot.Recent's IRecentSnapshot):
// this internal type only makes the namespace exist.
namespace JetBrains.Common.SnapshotManagement
{
  internal static class NamespaceMarker
  {
  }
}
