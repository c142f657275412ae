// Stand-in for the coverage core's logging of a task's aggregated exception: each exception it
// holds is logged as an error.
using System;
using JetBrains.Util;

namespace JetBrains.dotCover.Shared.Logging
{
  public static class AggregatedExceptionLoggerEx
  {
    public static void LogAggregatedException(this ILogger logger, AggregateException exception)
    {
      if (exception == null) return;
      foreach (var inner in exception.Flatten().InnerExceptions) logger.LogException(inner);
    }
  }
}
