// Stand-in for the profiling engine's JetBrains.DotTrace.Dal.Interface namespace, which files import without using a type of it
// so far: this internal type only makes the namespace exist.
namespace JetBrains.DotTrace.Dal.Interface
{
  internal static class NamespaceMarker
  {
  }
}
