// Stand-in for the profiling engine's IExcludedNodesProvider: the nodes the user excluded from a
// call tree.
namespace JetBrains.DotTrace.Features.CallTree.Filters
{
  public interface IExcludedNodesProvider
  {
    IExcludedNodes Nodes { get; }
  }
}
