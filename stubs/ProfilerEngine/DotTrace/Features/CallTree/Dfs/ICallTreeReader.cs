// Stand-in for the profiling engine's reader of a snapshot's call tree nodes.
namespace JetBrains.DotTrace.Features.CallTree.Dfs
{
  public interface ICallTreeReader<TPtr>
  {
  }
}
