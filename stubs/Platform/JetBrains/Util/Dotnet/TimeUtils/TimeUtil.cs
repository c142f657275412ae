// Stand-in for the vendor platform's time helpers: spans written as numbers of units.
using System;

namespace JetBrains.Util.Dotnet.TimeUtils
{
  public static class TimeUtil
  {
    public static TimeSpan Seconds(this double seconds) => TimeSpan.FromSeconds(seconds);

    public static TimeSpan Seconds(this int seconds) => TimeSpan.FromSeconds(seconds);

    public static TimeSpan Milliseconds(this int milliseconds) => TimeSpan.FromMilliseconds(milliseconds);
  }
}
