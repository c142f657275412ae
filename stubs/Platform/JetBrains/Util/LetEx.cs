// Stand-in for the vendor platform's Let: the function of a value inside an expression.
using System;

namespace JetBrains.Util
{
  public static class LetEx
  {
    public static TResult Let<T, TResult>(this T value, Func<T, TResult> function) => function(value);
  }
}
