// Stand-in for the vendor platform's memory-mapped storage (the profiler's streaming file, whose
// format is the profiling engine's and is not here): a node of the collector's call tree.
using System.Runtime.InteropServices;

namespace JetBrains.Common.MemoryMappedStorage
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct CallTreeNode
  {
    /// <summary>The node's index in the call tree's section; this stand-in's collector writes the index itself as the node's pointer.</summary>
    public static int GetNodeIndex(uint callTreePtr) => (int)callTreePtr;
  }
}
