// Stand-in for the vendor platform's LogWithLevel: a category bound to one level, handed out only
// when that level is enabled (so messages are built only then).
namespace JetBrains.Diagnostics
{
  public readonly struct LogWithLevel
  {
    public LogWithLevel(ILog logger, LoggingLevel level)
    {
      Logger = logger;
      Level = level;
    }

    public ILog Logger { get; }

    public LoggingLevel Level { get; }

    public void Log(string message) => Logger.Log(Level, message);
  }
}
