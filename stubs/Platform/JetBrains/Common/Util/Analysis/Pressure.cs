// Stand-in for the vendor platform's Pressure: the share of a window of time that periods of
// pressure took.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Common.Util.Analysis
{
  public readonly record struct Pressure(double Ratio)
  {
    /// <summary>The share of the window [end - length, end] that the periods cover.</summary>
    public static Pressure Of(IEnumerable<PressureCalculatorInput> periods, TimeSpan end, TimeSpan length)
    {
      if (length <= TimeSpan.Zero) return new Pressure(0);
      var start = end - length;
      var covered = periods.Sum(p => Math.Max(0, (Min(p.Finished, end) - Max(p.Started, start)).Ticks));
      return new Pressure((double)covered / length.Ticks);
    }

    private static TimeSpan Min(TimeSpan a, TimeSpan b) => a < b ? a : b;
    private static TimeSpan Max(TimeSpan a, TimeSpan b) => a > b ? a : b;
  }
}
