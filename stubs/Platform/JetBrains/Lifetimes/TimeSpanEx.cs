// Stand-in for the vendor platform's extension methods that turn a number into a TimeSpan.
using System;

namespace JetBrains.Lifetimes
{
  public static class TimeSpanEx
  {
    public static TimeSpan Milliseconds(this int value) => TimeSpan.FromMilliseconds(value);
    public static TimeSpan Second(this int value) => TimeSpan.FromSeconds(value);
    public static TimeSpan Seconds(this int value) => TimeSpan.FromSeconds(value);
    public static TimeSpan Hour(this int value) => TimeSpan.FromHours(value);
    public static TimeSpan Minutes(this int value) => TimeSpan.FromMinutes(value);
    public static TimeSpan Minute(this int value) => TimeSpan.FromMinutes(value);
  }
}
