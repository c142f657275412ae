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

    /// <summary>Runs the action on the value where it is not null.</summary>
    public static void WithNotNull<T>(this T value, Action<T> action) where T : class
    {
      if (value != null) action(value);
    }

    /// <summary>The function of the value, or the default of its result where the value is null.</summary>
    public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> function) where T : class => value == null ? default : function(value);
  }
}
