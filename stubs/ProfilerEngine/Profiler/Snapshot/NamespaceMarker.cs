// Stand-in for the profiling engine's JetBrains.Profiler.Snapshot namespace, which files import without using a type of it
// so far: this internal type only makes the namespace exist.
namespace JetBrains.Profiler.Snapshot
{
  internal static class NamespaceMarker
  {
  }
}
