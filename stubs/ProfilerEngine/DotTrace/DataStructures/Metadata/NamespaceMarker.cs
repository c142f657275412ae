// Stand-in for the profiling engine's JetBrains.DotTrace.DataStructures.Metadata namespace, which files import without using a type of it
// so far: this internal type only makes the namespace exist.
namespace JetBrains.DotTrace.DataStructures.Metadata
{
  internal static class NamespaceMarker
  {
  }
}
