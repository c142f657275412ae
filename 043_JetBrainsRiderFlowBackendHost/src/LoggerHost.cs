/*
 * Sends backend log events down two paths: a console listener writes events to stderr from WARN
 * level, with a per-level cap, and ERROR, FATAL and OFF events, minus cancellations and RD
 * protocol errors, are fired on the logger model's Message signal. The host registers itself as an
 * always-present listener, then follows two model properties: one turns on trace categories and
 * the other redirects file logs into a per-test subfolder. Each is undone when its value's
 * lifetime ends. Events collected before the host existed are replayed through the same send path
 * at the end of construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Immutable;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment.HostParameters;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Automation;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Tasks.Impl;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel.Platforms;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Loggers;
using JetBrains.RiderFlow.Product;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Console;
using JetBrains.Util.Logging;


namespace JetBrains.RiderFlow.BackendHost
{
  /// <summary>
  /// Caps how many WARN events, and separately how many ERROR/FATAL events, reach stderr; the first
  /// event over a limit prints one notice, and all later events of that kind are denied. Counters
  /// never reset, so the cap holds for the life of this instance.
  /// </summary>
  internal class RiderStderrThresholdFilter : IFilter
  {
    private const int WarnThreshold = 500;
    private const int ErrorThreshold = 50;

    private int myWarnMessages;
    private int myErrMessages;

    public FilterDecision Filter(LogEvent logEvent)
    {
      // Levels ordered after WARN in the enum pass through without being counted.
      if (logEvent.Level > LoggingLevel.WARN)
        return FilterDecision.Neutral;
      if (logEvent.Level == LoggingLevel.WARN)
      {
        myWarnMessages++;
        // Example: events 1 to 500 pass; event 501 prints the notice and is denied, and 502 onward
        // are denied silently.
        if (myWarnMessages == WarnThreshold + 1)
        {
          Console.Error.WriteLine($"... maximal number of WARN messages reached: {WarnThreshold}, no more WARN messages allowed to stderr ...");
        }
        return myWarnMessages <= WarnThreshold ? FilterDecision.Neutral : FilterDecision.Deny;
      }

      if (logEvent.Level == LoggingLevel.ERROR || logEvent.Level == LoggingLevel.FATAL)
      {
        // FATAL shares the ERROR counter, so 50 ERROR and FATAL events combined use up the
        // allowance.
        myErrMessages++;
        if (myErrMessages == ErrorThreshold + 1)
        {
          Console.Error.WriteLine($"... maximal number of ERROR messages reached: {ErrorThreshold}, no more ERROR messages allowed to stderr ...");
        }
        return myErrMessages <= ErrorThreshold ? FilterDecision.Neutral : FilterDecision.Deny;
      }

      return FilterDecision.Neutral;
    }
  }
  
  [ZoneMarker]
  [ShellComponent(Instantiation.RenderThread)]
  public class LoggerHost : ILogEventListener
  {
    //would be better to be logged remotely to Rider's side (FE), but then a tremendous amount of logs will drop the connection between processes and Rider will crash
    //on the other hand, RD framework sends logs just fine
    //we cannot log remotely so we are creating out custom logger for reverse protocol to inject our messages when possible
    //  and to stand aside when logger drops the connection (logs are always written to stderr)
    //  otherwise Rider may exit with a lot of unreliable protocol actions
    //also we need to make async writes before the dependence on the backend livetime, because it is being destroyed 
    private readonly LoggerModel myLoggerModel;

    public LoggerHost(ILogger logger, LoggerModel loggerModel, Lifetime lifetime, ConsoleLoggerMixin consoleMixin)
    {
      myLoggerModel = loggerModel;

      //intentionally left alone, to catch every log even when rider goes away
      consoleMixin.PushToLogger(new ConsoleLoggerListener(), LoggingLevel.WARN, [new RiderStderrThresholdFilter()]);

      var logManager = LogManager.Instance;
      // Registered at INFO, but OnLogEvent still forwards only ERROR, FATAL and OFF; the
      // registration ends with the lifetime.
      logManager.AddOmnipresentLogger(lifetime, this, LoggingLevel.INFO);


      
      // Each new set of categories is raised to TRACE for the lifetime of that value, so the
      // previous set's transformation ends when the value changes.
      loggerModel.TraceCategories.View(lifetime, (lf, categories) => logManager.ApplyTransformation(lf,
        $"Enable RD trace categories: {categories.ToStringWithCount()}",
        c => c.WithLevelAtLeast(LoggingLevel.TRACE, categories.ToArray())));

      // Captured once, so every test directory is resolved against this folder and restored to it,
      // not to another test's folder.
      var originalJetLogsPath = Logger.LogFolderPath;
      loggerModel.TestLogDir.View(lifetime, (lf, dir) =>
      {
        // Example: with log folder logs and dir Suite/TestA, the folder becomes logs/Suite/TestA
        // until this value's lifetime ends, then returns to logs.
        lf.Bracket(() =>
        {
          var newDir = originalJetLogsPath / dir;
          Logger.LogFolderPath = newDir;
          return newDir;
        },
          () => { Logger.LogFolderPath = originalJetLogsPath; });
        logManager.ApplyTransformation(lf, $"Enable RD per-test logging into: {dir}", config =>
        {
          // Each file appender gets a twin that writes the same file name into dir under its own
          // folder and keeps its layout and filters, e.g. logs/backend.log becomes
          // logs/Suite/TestA/backend.log.
          var originalToNew = config.HierarchyAppenders.OfType<FileLogEventListener>().Select(original =>
          {
            var newListener = new FileLogEventListener(original.Path.Directory / dir / original.Path.Name) {Layout = original.Layout, Filters = original.Filters};
            return Pair.Of(original, newListener);
          }).ToDictionary(p => p.First, p => p.Second);

          var withNewFileAppenders = config.Nodes.Select(n =>
          {
            var newFileAppenders = n.HierarchyAppenders
              .OfType<FileLogEventListener>()
              .Select(original => originalToNew.GetValueSafe(original))
              .WhereNotNull();
            // Twins are added before the originals, and the set drops repeats, so each node writes
            // both to its old file and to its per-test file.
            var hierarchyAppenders = new HashSet<IConfigurableLogEventListener>();
            hierarchyAppenders.AddRange(newFileAppenders);
            hierarchyAppenders.AddRange(n.HierarchyAppenders);
            return n.With(hierarchyAppenders: hierarchyAppenders.ToImmutableArray());
          }).ToImmutableArray();

          return config.WithNodes(withNewFileAppenders);
        });

        var testName = dir.Replace('/', '.');
        // Start markers, named from dir with slashes turned to dots (Suite/TestA gives
        // Suite.TestA), are written to the log and stderr when the directory takes effect; finish
        // markers are written when its lifetime ends.
        lf.Bracket(
          () =>
          {
            logger.Info("<Test.Start> {0}", testName);
            Console.Error.WriteLine("<Test.Start> {0}", testName);
          },
          () =>
          {
            logger.Info("<Test.Finish> {0}", testName);
            Console.Error.WriteLine("<Test.Finish> {0}", testName);
          });
      });

      // Replays events gathered before this listener existed through the same filter and send
      // path.
      RiderFlowBackendProgram.FlushStartupLogCollector(OnLogEvent);
    }

    /// <summary>
    /// Returns the event unchanged when it should be sent, or null to keep it local: cancellations
    /// and RD protocol errors are never sent, ERROR, FATAL and OFF are, and WARN through TRACE are
    /// not. Any other level throws ArgumentOutOfRangeException.
    /// </summary>
    [CanBeNull]
    public static LogEvent FilterLogForSend([NotNull] LogEvent logEvent)
    {
      if (logEvent.Exception?.IsOperationCanceled() == true)
        return null;
      if (logEvent.ExceptionOrigin == ExceptionOrigin.RD_Protocol)
        return null;
      switch (logEvent.Level)
      {
        case LoggingLevel.OFF:
        case LoggingLevel.FATAL:
          return logEvent;
        case LoggingLevel.ERROR:
          return logEvent;
        default:
          throw new ArgumentOutOfRangeException();

        case LoggingLevel.WARN:
        case LoggingLevel.INFO:
        case LoggingLevel.VERBOSE:
        case LoggingLevel.TRACE:
          return null;
      }
    }

    public void OnLogEvent(LogEvent logEvent)
    {
      var filteredLogEvent = FilterLogForSend(logEvent);
      if (filteredLogEvent is null)
        return;
      Message(filteredLogEvent, LogEntryType.Message);
    }

    //better to be put into LogEvent along with logUnconditionally 
    private void Message(LogEvent logEvent, LogEntryType logEntryType)
    {
      // Null texts become empty strings, so two nulls also compare equal below.
      var messageWithoutStackTrace = logEvent.FullMessage ?? "";
      var messageWithStackTrace = logEvent.FullExceptionTextWithSensitiveData ?? "";
      // When the exception text adds nothing beyond the message, an empty string goes in its
      // place, so the same text isn't carried in both fields.
      var logEntry = new LogEntry(
        messageWithStackTrace == messageWithoutStackTrace ? "" : messageWithStackTrace,
        messageWithoutStackTrace,
        logEntryType);
      myLoggerModel.Message.Fire(logEntry);
    }
  }
}
