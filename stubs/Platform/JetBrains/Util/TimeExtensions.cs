// Stand-in for the vendor platform's TimeExtensions: spans made of a number of units.
using System;

namespace JetBrains.Util
{
  public static class TimeExtensions
  {
    public static TimeSpan Milliseconds(int milliseconds) => TimeSpan.FromMilliseconds(milliseconds);
  }
}
