// Stand-in for the vendor platform's MemoryUtil.
using System;
using System.Runtime;

namespace JetBrains.Util.Memory
{
  public static class MemoryUtil
  {
    /// <summary>Collects all generations with the large object heap compacted, and the objects freed by finalizers too.</summary>
    public static void CollectGarbageAggressively()
    {
      GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
      GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
      GC.WaitForPendingFinalizers();
      GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
    }
  }
}
