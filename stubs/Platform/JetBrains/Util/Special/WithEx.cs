// Stand-in for the vendor platform's With helper: runs an action on a value inside an expression.
using System;

namespace JetBrains.Util.Special
{
  public static class WithEx
  {
    public static T With<T>(this T value, Action<T> action)
    {
      action(value);
      return value;
    }
  }
}
