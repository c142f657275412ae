// Stand-in for the vendor platform's ILoggerEx: messages logged from a format and its arguments;
// an action run whose exception is logged as an error (a function's then gives its default value).
namespace JetBrains.Util
{
  public static class ILoggerEx
  {
    public static void Info(ILogger logger, string format, params object[] args) =>
      logger.Log(JetBrains.Diagnostics.LoggingLevel.INFO, string.Format(format, args));

    public static void LogExceptionSilently(ILogger logger, System.Exception exception) => LoggerEx.LogExceptionSilently(logger, exception);

    public static void LogException(ILogger logger, System.Exception exception) => LoggerEx.LogException(logger, exception);

    public static void Catch(ILogger logger, System.Action action) => Catch(logger, () => { action(); return 0; });

    public static T Catch<T>(ILogger logger, System.Func<T> action)
    {
      try
      {
        return action();
      }
      catch (System.Exception e)
      {
        logger.Log(JetBrains.Diagnostics.LoggingLevel.ERROR, e.Message, e);
        return default;
      }
    }
  }
}
