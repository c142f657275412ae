// Stand-in for the vendor platform's configuration of a log category: the names of the listeners
// it writes to and its level.
using System.Collections.Generic;
using JetBrains.Diagnostics;

namespace JetBrains.Util.Logging
{
  public sealed class LogCategoryConfiguration
  {
    public LogCategoryConfiguration(LoggingLevel level, IReadOnlyList<string> listeners = null)
    {
      Level = level;
      Listeners = listeners ?? new string[0];
    }

    public LoggingLevel Level { get; }
    public IReadOnlyList<string> Listeners { get; }

    /// <summary>A copy with other listeners (null keeps these) and another level.</summary>
    public LogCategoryConfiguration With(IReadOnlyList<string> listeners, LoggingLevel level) => new LogCategoryConfiguration(level, listeners ?? Listeners);
  }
}
