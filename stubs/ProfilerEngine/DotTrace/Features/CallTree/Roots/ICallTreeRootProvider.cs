// Stand-in for the profiling engine's ICallTreeRootProvider: the access to a call tree's roots.
namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public interface ICallTreeRootProvider<TPtr>
  {
    ICallTreeRootsAccess<TPtr> Data { get; }
  }
}
