/*
 * Forwards chosen log events to the frontend. OnLogEvent filters each event through IsApplicable
 * and maps its level to an entry type. It then fires the entry on the logger model's Message
 * signal by way of the given scheduler, not directly on the logging thread.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.AvaloniaExternal.Host
{
  public class SendToFrontendLogEventListener : ILogEventListener
  {
    [NotNull] 
    private readonly ExternalAppLoggerModel _loggerModel;
    [NotNull]
    private readonly IScheduler _rdScheduler;

    public SendToFrontendLogEventListener([NotNull] ExternalAppLoggerModel loggerModel, [NotNull] IScheduler rdScheduler)
    {
      _loggerModel = loggerModel ?? throw new ArgumentNullException(nameof(loggerModel));
      _rdScheduler = rdScheduler ?? throw new ArgumentNullException(nameof(rdScheduler));
    }

    /// <summary>
    /// This filter can be overridden. Cancellation exceptions and observed-exception events are
    /// rejected before the level is looked at.
    /// </summary>
    protected virtual bool IsApplicable(LogEvent logEvent)
    {
      // Bug #275596 Very noisy logging to Rider
      if (logEvent.Exception?.IsOperationCanceled() == true)
        return false;
            
      // AggregateException. In fact, they are not marked with flag OperationCanceledException, but we do not need them
      if (logEvent.ExceptionOrigin == ExceptionOrigin.ExceptionObserved)
        return false;
            
      // Only OFF, FATAL and ERROR pass. A level outside the listed cases throws instead of being
      // dropped.
      switch (logEvent.Level)
      {
        case LoggingLevel.OFF:
        case LoggingLevel.FATAL:
          return true;
        case LoggingLevel.ERROR:
          return true;
        case LoggingLevel.WARN:
        case LoggingLevel.INFO:
        case LoggingLevel.VERBOSE:
        case LoggingLevel.TRACE:
          return false;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    private static ExternalLogEntryType MapLogType(LoggingLevel level)
    {
      // OFF maps to Error along with FATAL and ERROR. WARN through TRACE are mapped as well, which
      // matters when an override of IsApplicable lets them through.
      switch (level)
      {
        case LoggingLevel.OFF:
        case LoggingLevel.FATAL:
        case LoggingLevel.ERROR:
          return ExternalLogEntryType.Error;
        case LoggingLevel.WARN:
          return ExternalLogEntryType.Warn;
        case LoggingLevel.INFO:
          return ExternalLogEntryType.Info;
        case LoggingLevel.VERBOSE:
          return ExternalLogEntryType.Verbose;
        case LoggingLevel.TRACE:
          return ExternalLogEntryType.Trace;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    public void OnLogEvent(LogEvent logEvent)
    {
      if (!IsApplicable(logEvent)) return;

      var type = MapLogType(logEvent.Level);
      // A null FullMessage becomes an empty string, so an entry never carries a null message.
      var logEntry = new ExternalLogEntry(logEvent.FullMessage ?? string.Empty, type);
      // The entry is built at once on the calling thread; only the Fire call waits for the
      // scheduler.
      _rdScheduler.Queue(() => _loggerModel.Message.Fire(logEntry));

    }
  }
}
