/*
 * Logs a timing table for a perf-stat cookie through a caller-supplied logger, skipping operations
 * faster than 50 ms. GetValues turns a cookie into items-per-second and item-count strings, which
 * PrintTableToLog hands to PerfStatsSummary to size the label column and build the table.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace Debugger.Common.Utils
{
  public static class PerfStatCookieHelpers
  {
    private const long LongOperationThresholdMs = 50L;

    private static readonly string[] ourKeys = {"Items/sec", "Items, pcs"};

    private static string[] GetValues(PerfStatCookie perfStat)
    {
      var elapsedMilliseconds = perfStat.ElapsedMilliseconds;
      return new[]
      {
        PerfStatsSummary.ItemsPerSecondString(perfStat.ItemsProcessed, elapsedMilliseconds),
        PerfStatsSummary.ItemsString(perfStat.ItemsProcessed),
      };
    }

    public static void PrintTableToLog([CanBeNull] [AssertionCondition(AssertionConditionType.IS_NOT_NULL)]
      this PerfStatCookie @this, [NotNull] Action<string> logger)
    {
      if (@this.ElapsedMilliseconds < LongOperationThresholdMs)
        return;

      // execution took more 50ms. Most likely, it makes sense to print perf stats.
      var keyLen = PerfStatsSummary.LongestLabelLength(@this, GetValues) + 4;
      // The label column is the longest label plus four, left-aligned: a 16-character label gives
      // width 20.
      var format = "{0,-" + keyLen + "}{1,-14}{2,-14}{3,-14}";

      var summary = PerfStatsSummary.PrintPerfStatsTable(@this, format, ourKeys, GetValues, out var longestLineLen);
      // A longest line of zero means the table is empty, so nothing is logged.
      if (longestLineLen > 0)
        logger(@this.Label + Environment.NewLine + summary);
    }
  }
}
