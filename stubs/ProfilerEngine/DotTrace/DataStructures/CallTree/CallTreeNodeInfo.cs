// Stand-in for the profiling engine's CallTreeNodeInfo: the value of a call tree's node.
namespace JetBrains.DotTrace.DataStructures.CallTree
{
  public sealed class CallTreeNodeInfo<TPayload>
  {
  }
}
