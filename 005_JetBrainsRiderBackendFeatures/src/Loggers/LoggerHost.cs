using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment.HostParameters;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Product;
using JetBrains.Rider.Model.Loggers;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Console;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;


namespace JetBrains.Rider.Backend.Features.Loggers
{
    /// <summary>
    /// Forwards log events to the frontend and manages per-test logging and trace categories.
    /// </summary>
    [ShellComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
    [ZoneMarker]
    public class LoggerHost : ILogEventListener
    {
        private readonly LoggerModel myLoggerModel;

        public LoggerHost(
            ILogger logger,
            LoggerModel loggerModel,
            Lifetime lifetime,
            ConsoleLoggerMixin consoleMixin
        )
        {
            myLoggerModel = loggerModel;

            // Only WARN and above go to stderr, and the threshold filter caps how many of them are
            // written there.
            consoleMixin.PushToLogger(new ConsoleLoggerListener(), LoggingLevel.WARN, new RiderStderrThresholdFilter()); // Errors and warnings will be written to stderr

            var logManager = LogManager.Instance;
            logManager.AddOmnipresentLogger(
                lifetime,
                this,
                LoggingLevel.INFO,
                Array.Empty<IFilter>());

            // Each new set of categories gets its own lifetime, so the previous TRACE
            // transformation is undone before the next one applies.
            loggerModel.TraceCategories.View(lifetime, (lf, categories) =>
            {
                logManager.ApplyTransformation(
                    lf,
                    "Enable RD trace categories: " + categories.ToStringWithCount(),
                    c => c.WithLevelAtLeast(LoggingLevel.TRACE, categories.ToArray()));
            });

            // Remember the original Jet.Logs location. It's the single place that's depend on being set only once.
            var originalJetLogsPath = Logger.LogFolderPath;
            // Each test directory value lives for its own lifetime; when it ends, both the folder
            // path and the appender transformation are reverted.
            loggerModel.TestLogDir.View(lifetime, (lf, dir) =>
            {
                // The folder is set on open and restored to the captured original on close, so
                // nested or successive tests never stack paths.
                lf.Bracket(() =>
                    {
                        var logFolderPath = Logger.LogFolderPath = originalJetLogsPath / dir;
                        return logFolderPath;
                    }, () => Logger.LogFolderPath = originalJetLogsPath
                );

                // LogCategory => LogEventListeners  transformation cuts performance. So in the given direction approach `tear down + reconstruct mapping` doesn't work well.
                // It's possible to avoid `tear down + reconstruct` by implementing IConfigurableLogEventListener/FileLogEventListener.Path/ILogEventListener.OnEvent tweaking, but it seems to be too complex and unnecessary
                logManager.ApplyTransformation(lf, "Enable RD per-test logging into: " + dir, config =>
                {
                    // Every file appender gets a twin writing to the same file name inside a "dir"
                    // subfolder, keeping its layout and filters; the original is the dictionary
                    // key.
                    var originalToNew = config.HierarchyAppenders.OfType<FileLogEventListener>().Select(original => (original, new FileLogEventListener(((original.Path.Directory / dir) / original.Path.Name), false, null) { Layout = original.Layout, Filters = original.Filters})).ToDictionary(p => p.original, p => p.Item2);
                    // Returns null for appenders with no twin, which are then dropped by
                    // WhereNotNull.
                    FileLogEventListener GetNew(FileLogEventListener original) => originalToNew.GetValueSafe(original, null);

                    // IMPORTANT: file-based loggers are attached not to log.Root node, but to their children, because log configuration cannot be changed after first usage
                    var immutableArray = config.Nodes;
                    var builder = ImmutableArray.CreateBuilder<LogConfNode>(immutableArray.Length);
                    foreach (var node in immutableArray)
                    {
                        var nodeFiles = node.HierarchyAppenders.OfType<FileLogEventListener>().Select(GetNew).WhereNotNull();
                        // The set keeps the new per-test appenders alongside the original ones and
                        // removes duplicates when a node lists the same appender twice.
                        var set = new HashSet<IConfigurableLogEventListener>();
                        set.AddRange(nodeFiles);
                        set.AddRange(node.HierarchyAppenders);
                        builder.Add(node.With(set.ToImmutableArray()));
                    }
                    return config.WithNodes(builder);
                });

                // Slashes become dots, so "a/b" is reported as test "a.b".
                var testName = dir.Replace('/', '.');
                // Start markers are written when the test lifetime opens and finish markers when
                // it ends, both to the log and to stderr.
                lf.Bracket(
                    () =>
                    {
                        ILoggerEx.Info(logger, "<Test.Start> {0}", testName);
                        Console.Error.WriteLine("<Test.Start> {0}", testName); // to see in the Starter the start of next test run
                    },
                    () =>
                    {
                        ILoggerEx.Info(logger, "<Test.Finish> {0}", testName);
                        Console.Error.WriteLine("<Test.Finish> {0}", testName);
                    });
            });

            // Replays events collected before this listener existed, so early errors still reach
            // the frontend.
            RiderBackendProgram.FlushStartupLogCollector(OnLogEvent);
        }

        /// <returns>A version of the log that is ready for sending to Rider frontend.</returns>
        [CanBeNull]
        public static LogEvent FilterLogForSend([NotNull] LogEvent logEvent)
        {
            // skip logging of OperationCanceledException that is not fatal
            if (logEvent.Exception?.IsOperationCanceled() == true)
                return null;

            // skip protocol exceptions because backend process killing makes hard to fix them itself and send to us
            if (logEvent.ExceptionOrigin == ExceptionOrigin.Protocol)
                return null;

            // Only OFF, FATAL and ERROR are forwarded; any unlisted level value throws.
            switch (logEvent.Level)
            {
                case LoggingLevel.OFF:
                case LoggingLevel.FATAL:
                    return logEvent;
                case LoggingLevel.ERROR:
                    return logEvent;
                case LoggingLevel.WARN:
                case LoggingLevel.INFO:
                case LoggingLevel.VERBOSE:
                case LoggingLevel.TRACE:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void OnLogEvent(LogEvent logEvent)
        {
            var logEntry = FilterLogForSend(logEvent);
            if (logEntry == null) return;
            Message(logEntry, LogEntryType.Log);
        }

        private void Message(LogEvent logEvent, LogEntryType logEntryType)
        {
            var message = logEvent.FullMessage ?? "";
            var exceptionText = logEvent.FullExceptionTextWithSensitiveData ?? "";

            // When the exception text equals the message it is blanked so the frontend does not
            // show the same text twice.
            var logEntry = new LogEntry(
                message == exceptionText
                    ? ""
                    : exceptionText,
                message, logEntryType);

            myLoggerModel.Message.Fire(logEntry);
        }

        public void Message(string message, LogEntryType logEntryType)
        {
            var logEntry = new LogEntry("", message, logEntryType);
            myLoggerModel.Message.Fire(logEntry);
        }
    }
}
