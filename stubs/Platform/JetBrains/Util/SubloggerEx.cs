// Stand-in for the vendor platform's sub-loggers: a category below a logger's own.
using JetBrains.Util.Logging;

namespace JetBrains.Util
{
  public static class SubloggerEx
  {
    public static ILogger GetSublogger(this ILogger logger, string name) => Logger.GetLogger(logger.Category + "." + name);
  }
}
