// Stand-in for the vendor platform's HistogramUtil: builds the buckets of a histogram.
using System.Collections.Generic;
using JetBrains.UsageStatistics.Util.Histogram;

namespace JetBrains.UsageStatistics.Util
{
  public static class HistogramUtil
  {
    /// <summary>
    /// Buckets of equal width up to each limit, from where the range before ended: (10, 5), (20, 10)
    /// gives the bounds 5, 10, 20.
    /// </summary>
    public static BucketsPartitioning CreateBuckets(params (long limit, long step)[] ranges)
    {
      var bounds = new List<long>();
      var start = 0L;
      foreach (var (limit, step) in ranges)
      {
        for (var bound = start + step; bound <= limit; bound += step) bounds.Add(bound);
        start = limit;
      }
      return new BucketsPartitioning(bounds);
    }
  }
}
