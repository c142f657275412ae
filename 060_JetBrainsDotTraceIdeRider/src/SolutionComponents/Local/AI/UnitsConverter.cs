/*
 * Scales raw profiler payload values into readable units and names those units. The two methods
 * must agree, because each value returned is labelled by the other method.
 */
using JetBrains.DotTrace.Sdk;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  static class UnitsConverter
  {
    public static long ToAiReadable(this long value, PayloadUnits units)
    {
      switch (units)
      {
        case PayloadUnits.Nanoseconds:
          // Integer division truncates: 2,500,000 ns gives 2 ms, and any value under 1 ms gives 0.
          return value / 1000 / 1000; // ns=>ms
        case PayloadUnits.Bytes:
          // 1,572,864 bytes gives 1 MB, and anything under 1 MB gives 0.
          return value / 1024 / 1024; // bytes=>MB
        default: 
          return value; // actual unit converters are not available, assume value is in units
      }
    }

    public static string ToAiReadable(this PayloadUnits units)
    {
      switch (units)
      {
        case PayloadUnits.Nanoseconds:
          return "Milliseconds";
        case PayloadUnits.Bytes:
          return "Megabytes";
        default: 
          return "Units";
      }
    }
  }
}
