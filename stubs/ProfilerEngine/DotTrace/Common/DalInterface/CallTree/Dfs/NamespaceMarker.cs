// Stand-in for the profiling engine's JetBrains.DotTrace.Common.DalInterface.CallTree.Dfs namespace, which files import without using a type of it
// so far: this internal type only makes the namespace exist.
namespace JetBrains.DotTrace.Common.DalInterface.CallTree.Dfs
{
  internal static class NamespaceMarker
  {
  }
}
