// Stand-in for the profiling engine's JetBrains.Profiler.Windows.Api namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Profiler.Windows.Api
{
  internal static class NamespaceMarker
  {
  }
}
