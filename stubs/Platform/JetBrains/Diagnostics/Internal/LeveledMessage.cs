// Stand-in for the vendor platform's LeveledMessage: a formatted log line with its level.
namespace JetBrains.Diagnostics.Internal
{
  public readonly struct LeveledMessage
  {
    public LeveledMessage(LoggingLevel level, string formattedMessage)
    {
      Level = level;
      FormattedMessage = formattedMessage;
    }

    public LoggingLevel Level { get; }
    public string FormattedMessage { get; }
  }
}
