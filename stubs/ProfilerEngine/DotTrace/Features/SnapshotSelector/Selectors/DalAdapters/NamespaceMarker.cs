// Stand-in for the profiling engine's JetBrains.DotTrace.Features.SnapshotSelector.Selectors.DalAdapters namespace, which files import without using a type of it
// so far: this internal type only makes the namespace exist.
namespace JetBrains.DotTrace.Features.SnapshotSelector.Selectors.DalAdapters
{
  internal static class NamespaceMarker
  {
  }
}
