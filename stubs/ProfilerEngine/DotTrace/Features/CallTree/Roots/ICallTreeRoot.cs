// Stand-in for the profiling engine's root of a call tree's view.
namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public interface ICallTreeRoot
  {
    CallTreeRootPrefix Prefix { get; }
  }
}
