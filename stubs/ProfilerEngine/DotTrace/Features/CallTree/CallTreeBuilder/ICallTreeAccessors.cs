// Stand-in for the profiling engine's ICallTreeAccessors: the accessors of a snapshot's call tree
// data.
namespace JetBrains.DotTrace.Features.CallTree.CallTreeBuilder
{
  public interface ICallTreeAccessors<TPtr>
  {
    IFuidsMatcher FuidsMatcher { get; }
  }
}
