/*
 * Turns profiler host callbacks into verbose log entries and observer notifications. Each handler
 * builds a multi-line text block with the session id and, when known, the core id. It records the
 * event in the shared event summary, appends that core's running summary, writes the block to the
 * "ResultsHandler" logger and then informs the observer. Alerts reach the observer as errors or
 * warnings by severity. A finished log also has its profiler log file copied into this logger line
 * by line, a finished snapshot adds a summary read from its index file, and the end of profiling
 * waits briefly for the exit code.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.dotCover.Core.ProfilerLauncher;
using JetBrains.dotCover.Core.Util;
using JetBrains.HabitatDetector;
using JetBrains.Profiler.Identities;
using JetBrains.Profiler.Host;
using JetBrains.Profiler.Profile;
using JetBrains.ProfilingInstance;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.dotCover.ProfilerLauncher
{
  internal class SimpleResultsHandler : IProfilerResultsHandler
  {
    /// <summary>
    /// A line of 100 '=' characters that frames the embedded log file content above and below.
    /// </summary>
    private static readonly string ourSeparator = new('=', 100);
    /// <summary>
    /// Static, so it is shared by every instance: lines of two log files embedded at the same time
    /// do not interleave within this logger.
    /// </summary>
    private static readonly object ourLogFileEmbeddingLock = new();
    private readonly string mySessionId;
    /// <summary>
    /// Receives each reported event keyed by core id and writes that core's summary into the log
    /// blocks.
    /// </summary>
    private readonly CoreEventSummary myEventSummary;
    private readonly IProfilerObserver myProfilerObserver;
    private readonly ILogger myLogger = Logger.GetLogger("ResultsHandler");

    public SimpleResultsHandler(
      string sessionId,
      CoreEventSummary eventSummary,
      IProfilerObserver profilerObserver)
    {
      mySessionId = sessionId.AssertNotNull(nameof(sessionId));
      myEventSummary = eventSummary.AssertNotNull(nameof(eventSummary));
      myProfilerObserver = profilerObserver.AssertNotNull(nameof(profilerObserver));
    }

    public void OnHostAlert(AlertEventArgs args)
    {
      // A null identity yields Guid.Empty, which is printed as "<unknown>".
      Guid coreId = GetCoreId(args.Identity);
      string coreIdString = GetCoreIdString(coreId);

      var builder = new StringBuilder();
      builder.AppendLine("HostAlert.");
      builder.AppendLine($"Severity: {args.Severity}");
      builder.AppendLine($"SessionId: {mySessionId}");
      builder.AppendLine($"CoreId: {coreIdString}");
      builder.Append($"Message: {args.Message}");
      // With no known core, the summary is neither updated nor appended, and the Message line ends
      // the block without a trailing newline; otherwise AppendLine closes the message line before
      // the summary text.
      if (coreId != Guid.Empty)
      {
        builder.AppendLine();
        myEventSummary.ReportAlert(coreId);
        myEventSummary.AppendSummary(builder, coreId);
      }
      myLogger.Verbose(builder.ToString());

      // Only Error and Warn reach the observer; any other severity is only logged.
      if (args.Severity == AlertSeverity.Error)
        myProfilerObserver.HandleError(args.Message);
      else if (args.Severity == AlertSeverity.Warn)
        myProfilerObserver.HandleWarning(args.Message);
    }

    /// <summary>
    /// Same flow as OnHostAlert, with the process id and executable added to the logged block.
    /// </summary>
    public void OnCoreAlert(AlertEventArgs args, int processId, string executable)
    {
      Guid coreId = GetCoreId(args.Identity);
      string coreIdString = GetCoreIdString(coreId);

      var builder = new StringBuilder();
      builder.AppendLine("CoreAlert.");
      builder.AppendLine($"Severity: {args.Severity}");
      builder.AppendLine($"SessionId: {mySessionId}");
      builder.AppendLine($"CoreId: {coreIdString}");
      builder.AppendLine($"ProcessId: {processId}");
      builder.AppendLine($"Executable: {executable}");
      builder.Append($"Message: {args.Message}");
      if (coreId != Guid.Empty)
      {
        builder.AppendLine();
        myEventSummary.ReportAlert(coreId);
        myEventSummary.AppendSummary(builder, coreId);
      }
      myLogger.Verbose(builder.ToString());

      if (args.Severity == AlertSeverity.Error)
        myProfilerObserver.HandleError(args.Message);
      else if (args.Severity == AlertSeverity.Warn)
        myProfilerObserver.HandleWarning(args.Message);
    }

    public void OnCoreConnected(CoreIdentity coreIdentity, ProfileeProcessInfo profileeProcessInfo)
    {
      var builder = new StringBuilder();
      builder.AppendLine("CoreConnected.");
      builder.AppendLine($"SessionId: {mySessionId}");
      builder.AppendLine($"CoreId: {coreIdentity.CoreGuid}");
      // The core identity is used directly here, so the connection is always recorded, with no
      // unknown-core case.
      myEventSummary.ReportConnectionEstablished(coreIdentity.CoreGuid);
      myEventSummary.AppendSummary(builder, coreIdentity.CoreGuid);
      myLogger.Verbose(builder.ToString());

      string coreName = FileSystemPath.Parse(profileeProcessInfo.Executable).Name;
      // The caption has the form "architecture runtime [pid]", next to the executable's file name
      // as the core name.
      string caption = $"{profileeProcessInfo.Architecture.ToPresentableString()} {profileeProcessInfo.Runtime.ToPresentableString()} [{profileeProcessInfo.ProcessId}]";
      myProfilerObserver.HandleCoreConnected(coreName, caption);
    }

    public void OnLogDone(LogDoneEventArgs args, ProfileeProcessInfo processInfo)
    {
      Guid coreId = GetCoreId(args.Identity);
      string coreIdString = GetCoreIdString(coreId);

      var builder = new StringBuilder();
      builder.AppendLine("LogDone.");
      builder.AppendLine($"SessionId: {mySessionId}");
      builder.AppendLine($"CoreId: {coreIdString}");
      builder.AppendLine($"LogSource: {args.LogSource}");
      builder.Append($"LogFile: {args.LogFile.FullPath}");
      if (coreId != Guid.Empty)
      {
        builder.AppendLine();
        myEventSummary.ReportLogDone(coreId);
        myEventSummary.AppendSummary(builder, coreId);
      }
      myLogger.Verbose(builder.ToString());

      // The whole embedding, both separators included, runs under the static lock.
      lock (ourLogFileEmbeddingLock)
      {
        myLogger.Verbose("Log file content:");
        myLogger.Verbose(ourSeparator);
        // If the log file cannot be opened or read, the error is logged and the method continues.
        // The closing separator is still written and the observer is still notified.
        try
        {
          using TextReader reader = new StreamReader(args.LogFile.FullPath, Encoding.UTF8);
          string? line;
          while ((line = reader.ReadLine()) != null)
            myLogger.Verbose(line.TrimEnd());
        }
        catch (Exception exception)
        {
          myLogger.Error(exception, "Failed to read profiler log file");
        }
        myLogger.Verbose(ourSeparator);
      }
      myProfilerObserver.HandleLogDone(args.LogFile.FullPath);
    }

    public void OnSnapshotDone(SnapshotDoneEventArgs args, ProfileeProcessInfo processInfo)
    {
      // The core id comes straight from the snapshot identity rather than through GetCoreId, so
      // there is no null or unknown handling here.
      Guid coreId = args.SnapshotIdentity.CoreIdentity.CoreGuid;

      var builder = new StringBuilder();
      builder.AppendLine("SnapshotDone.");
      builder.AppendLine($"SessionId: {mySessionId}");
      builder.AppendLine($"CoreId: {coreId}");
      builder.AppendLine($"IndexFile: {args.IndexFile.FullPath}");
      myEventSummary.ReportSnapshotDone(coreId);
      myEventSummary.AppendSummary(builder, coreId);
      builder.AppendLine();
      // The snapshot summary follows a blank line; AppendSnapshotSummary catches its own failures
      // and writes them into the builder, so the observer call below still runs.
      SnapshotSummaryProvider.AppendSnapshotSummary(builder, args.IndexFile.FullPath);
      myLogger.Verbose(builder.ToString());

      myProfilerObserver.HandleSnapshotDone(args.IndexFile.FullPath);
    }

    public void OnProfilingFinished(ExitCodeGetter exitCodeGetter)
    {
      var builder = new StringBuilder();
      builder.AppendLine("ProfilingFinished.");
      builder.AppendLine($"SessionId: {mySessionId}");
      // Waits at most 2 seconds. A null result is logged as a failure and passed on to the
      // observer as null.
      int? exitCode = exitCodeGetter.Invoke(TimeSpan.FromSeconds(2));
      builder.AppendLine(exitCode.HasValue ? $"ExitCode: {exitCode}" : "Failed to get exit code within 2 seconds.");
      // Passes Guid.Empty, the same value the other handlers use for an unknown core, instead of a
      // specific core id.
      myEventSummary.AppendSummary(builder, default(Guid));
      myLogger.Verbose(builder.ToString());
      
      myProfilerObserver.HandleSessionFinished(exitCode);
    }

    /// <summary>
    /// Callers treat the Guid.Empty returned for a null identity as an unknown core.
    /// </summary>
    private static Guid GetCoreId([CanBeNull] IIdentity identity) =>
      identity == null ? Guid.Empty : identity.CoreIdentity.CoreGuid;

    private static string GetCoreIdString(Guid coreId) =>
      coreId != Guid.Empty ? coreId.ToString() : "<unknown>";
  }
}
