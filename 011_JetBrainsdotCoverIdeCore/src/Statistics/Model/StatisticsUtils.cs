/*
 * Rounds an int to a coarse named bucket for usage statistics by passing it, with a fixed step
 * list, to StatisticsUtil.GetCountingStepName.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.UsageStatistics.FUS.Utils;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  public static class StatisticsUtils
  {
    [NotNull]
    public static string GetApproximateCount(this int value)
    {
      return StatisticsUtil.GetCountingStepName(value, ourCountingSteps);
    }

    /// <summary>
    /// Steps go by 100 below 1000, then by one unit of each power of ten, up to 9,000,000.
    /// </summary>
    private static readonly List<int> ourCountingSteps =
      new List<int>
        {
          0, 100, 200, 300, 400, 500, 600, 700, 800, 900,
          1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000,
          10000, 20000, 30000, 40000, 50000, 60000, 70000, 80000, 90000,
          100000, 200000, 300000, 400000, 500000, 600000, 700000, 800000, 900000,
          1000000, 2000000, 3000000, 4000000, 5000000, 6000000, 7000000, 8000000, 9000000
        };
  }
}
