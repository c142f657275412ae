/*
 * Log event listener that discards every event it receives.
 */
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Loggers;

internal class RiderNullLoggerListener : ILogEventListener
{
  public void OnLogEvent(LogEvent logEvent)
  {
  }
}
