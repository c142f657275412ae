// Stand-in for the vendor platform's BucketsPartitioning: the upper bounds of a histogram's buckets,
// in increasing order; a last bucket without a bound takes the values above them all.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.Util.Histogram
{
  public sealed class BucketsPartitioning
  {
    public BucketsPartitioning(IReadOnlyList<long> upperBounds) { UpperBounds = upperBounds; }

    public IReadOnlyList<long> UpperBounds { get; }

    /// <summary>The index of the bucket of the value: the first whose bound is not below it.</summary>
    public int BucketOf(long value)
    {
      var index = 0;
      while (index < UpperBounds.Count && value > UpperBounds[index]) index++;
      return index;
    }
  }
}
