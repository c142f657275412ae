// Stand-in for the vendor platform's helpers of any value: run an action on it and hand it on, or
// cast it.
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

    /// <summary>The object as a T, null if it is none.</summary>
    public static T As<T>(this object value) where T : class => value as T;
  }
}
