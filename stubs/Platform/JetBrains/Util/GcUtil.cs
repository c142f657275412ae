// Stand-in for the vendor platform's GcUtil: full garbage collections.
using System;
using System.Runtime;

namespace JetBrains.Util
{
  public static class GcUtil
  {
    /// <summary>Collects every generation with the large object heap compacted, then what finalizers freed.</summary>
    public static void UltraCollect()
    {
      GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
      GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
      GC.WaitForPendingFinalizers();
      GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
    }

    /// <summary>How often the large object heap was collected: it is collected with the oldest generation.</summary>
    public static int LohCollectionCount => GC.CollectionCount(GC.MaxGeneration);
  }
}
