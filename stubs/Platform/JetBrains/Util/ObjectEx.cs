// Stand-in for the vendor platform's helpers of any value: run an action on it and hand it on.
using System;

namespace JetBrains.Util
{
  public static class ObjectEx
  {
    public static T Also<T>(this T value, Action<T> action)
    {
      action(value);
      return value;
    }
  }
}
