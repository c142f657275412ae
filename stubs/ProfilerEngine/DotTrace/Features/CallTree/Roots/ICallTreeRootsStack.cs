// Stand-in for the profiling engine's ICallTreeRootsStack: the roots a call tree's view was opened
// at, the current one last.
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Features.CallTree.Roots
{
  public interface ICallTreeRootsStack
  {
    IDataProvider<ICallTreeRoot> CurrentRootProvider { get; }
  }
}
