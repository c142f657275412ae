/*
 * Caps how many warnings and errors reach stderr. LoggerHost attaches it to the console listener
 * at WARN level. Each call counts WARN and ERROR/FATAL events in separate counters, accepts events
 * up to each limit, prints a single notice when a limit is first passed, and denies every later
 * event of that kind.
 */
using System;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Loggers;

internal class RiderStderrThresholdFilter : IFilter
{
  /// <summary>
  /// WARN and ERROR/FATAL events have separate limits.
  /// </summary>
  private const int WarnThreshold = 500;
  private const int ErrorThreshold = 50;
  private int myWarnMessages;
  private int myErrMessages;

  public FilterDecision Filter(JetBrains.Util.LogEvent logEvent)
  {
    // Levels ordered after WARN in the enum pass through without being counted.
    if (logEvent.Level > LoggingLevel.WARN)
    {
      return FilterDecision.Accept;
    }

    if (logEvent.Level == LoggingLevel.WARN)
    {
      myWarnMessages++;
      // True only for the 501st WARN, so the notice prints once while the counter keeps growing.
      if (myWarnMessages == WarnThreshold + 1)
      {
        Console.Error.WriteLine($"... maximal number of WARN messages reached: {WarnThreshold}, no more WARN messages allowed to stderr ...");
      }

      if (myWarnMessages <= WarnThreshold)
      {
        return FilterDecision.Accept;
      }

      // From the 501st warning on, warnings are denied.
      return FilterDecision.DenyAll;
    }

    if (logEvent.Level == LoggingLevel.ERROR || logEvent.Level == LoggingLevel.FATAL)
    {
      myErrMessages++;
      // Counts ERROR and FATAL together, so the 51st of either triggers the notice.
      if (myErrMessages == ErrorThreshold + 1)
      {
        Console.Error.WriteLine($"... maximal number of ERROR messages reached: {ErrorThreshold}, no more ERROR messages allowed to stderr ...");
      }

      if (myErrMessages <= ErrorThreshold)
      {
        return FilterDecision.Accept;
      }

      return FilterDecision.DenyAll;
    }

    // Any other level, such as OFF, is accepted without being counted.
    return FilterDecision.Accept;
  }
}
