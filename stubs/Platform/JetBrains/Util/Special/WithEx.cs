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

    /// <summary>The function of the value, or the default of its result where the value is null.</summary>
    public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> function) where T : class => value == null ? default : function(value);
  }
}
