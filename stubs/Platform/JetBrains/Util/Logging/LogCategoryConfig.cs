// Stand-in for the vendor platform's configuration of one log category: its level, and the names
// of the listeners it writes to.
using System.Collections.Generic;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  public sealed class LogCategoryConfig
  {
    public LogCategoryConfig(LoggingLevel level, IReadOnlyList<string> listeners = null)
    {
      Level = level;
      Listeners = listeners ?? new string[0];
    }

    public LoggingLevel Level { get; }
    public IReadOnlyList<string> Listeners { get; }

    /// <summary>A copy with other listeners (null keeps these) and another level.</summary>
    public LogCategoryConfig With(IReadOnlyList<string> listeners, LoggingLevel level) => new LogCategoryConfig(level, listeners ?? Listeners);
  }
}
