// Stand-in for the vendor platform's logger helpers that run a function and log what it throws.
using System;

namespace JetBrains.Util
{
  public static class LoggerCatchEx
  {
    /// <summary>The function's result, or default with the exception logged as a warning.</summary>
    public static T CatchIgnore<T>(this ILogger logger, Func<T> func)
    {
      try
      {
        return func();
      }
      catch (Exception e)
      {
        logger.LogExceptionSilently(e);
        return default;
      }
    }

    /// <summary>The function's result, or default with the exception logged silently.</summary>
    public static T CatchSilent<T>(this ILogger logger, Func<T> func) => logger.CatchIgnore(func);
  }
}
