// Stand-in for the vendor platform's arithmetic of time spans.
using System;

namespace JetBrains.Extension
{
  public static class TimeSpanArithmeticEx
  {
    public static TimeSpan Mul(this TimeSpan span, double factor) => span * factor;

    /// <summary>The span, or the minimum when the span is shorter.</summary>
    public static TimeSpan AtLeast(this TimeSpan span, TimeSpan minimum) => span < minimum ? minimum : span;
  }
}
