// Stand-in for the vendor platform's feature-usage helpers: counts reported by the step they
// reach, not exactly.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.Utils
{
  public static class StatisticsUtil
  {
    /// <summary>The greatest step that the value reaches, as "step+", or "&lt;first step" below them all.</summary>
    public static string GetCountingStepName(int value, IReadOnlyList<int> steps)
    {
      if (steps.Count == 0 || value < steps[0]) return steps.Count == 0 ? value.ToString() : "<" + steps[0];
      var reached = steps[0];
      foreach (var step in steps)
        if (value >= step) reached = step;
      return reached + "+";
    }
  }
}
