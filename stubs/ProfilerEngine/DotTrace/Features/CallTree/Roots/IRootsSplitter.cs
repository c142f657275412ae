// Stand-in for the profiling engine's IRootsSplitter: splits a call tree's roots by thread.
namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public interface IRootsSplitter<TPtr>
  {
  }
}
