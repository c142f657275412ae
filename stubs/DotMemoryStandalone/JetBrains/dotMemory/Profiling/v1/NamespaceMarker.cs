// Stand-in for the memory profiler's JetBrains.dotMemory.Profiling.v1 namespace, which part 076
// imports without using a type of it: this internal type only makes the namespace exist.
namespace JetBrains.dotMemory.Profiling.v1
{
  internal static class NamespaceMarker
  {
  }
}
