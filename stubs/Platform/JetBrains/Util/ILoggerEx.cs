// Stand-in for the vendor platform's ILoggerEx: messages logged from a format and its arguments.
namespace JetBrains.Util
{
  public static class ILoggerEx
  {
    public static void Info(ILogger logger, string format, params object[] args) =>
      logger.Log(JetBrains.Diagnostics.LoggingLevel.INFO, string.Format(format, args));
  }
}
