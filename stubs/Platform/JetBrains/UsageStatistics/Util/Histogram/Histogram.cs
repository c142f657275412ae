// Stand-in for the vendor platform's Histogram: counts values in the buckets of a partitioning.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.Util.Histogram
{
  public sealed class Histogram
  {
    private readonly BucketsPartitioning myPartitioning;
    private long[] myCounts;

    public Histogram(BucketsPartitioning partitioning)
    {
      myPartitioning = partitioning;
      myCounts = new long[partitioning.UpperBounds.Count + 1];
    }

    public void AddEvent(long value)
    {
      lock (this) myCounts[myPartitioning.BucketOf(value)]++;
    }

    /// <summary>The counts of the buckets so far, the last one for the values above every bound; starts counting anew.</summary>
    public IList<long> Drain()
    {
      lock (this)
      {
        var counts = myCounts;
        myCounts = new long[counts.Length];
        return counts;
      }
    }
  }
}
