// Stand-in for the profiling engine's CallTreeNodeId: the key of a call tree's node, its function.
using JetBrains.Common.Util.Metadata;

namespace JetBrains.DotTrace.DataStructures.CallTree
{
  public readonly struct CallTreeNodeId
  {
    public CallTreeNodeId(FunctionUIDm fuid) { Fuid = fuid; }
    public FunctionUIDm Fuid { get; }
  }
}
