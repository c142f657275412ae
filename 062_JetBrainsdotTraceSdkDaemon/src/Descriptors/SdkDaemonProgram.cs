using System;
using System.Reflection;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.DeployedPackages;
using JetBrains.Application.Environment.HostParameters;
using JetBrains.Application.Table.Emit.V1Sync;
using JetBrains.Common.Util.Shell;
using JetBrains.Common.Util.Shell.ConsoleHelpers;
using JetBrains.Diagnostics;
using JetBrains.Rd.Impl;
using JetBrains.Util;
using JetBrains.Util.CommandLineMapper;
using JetBrains.Util.Concurrency;
using JetBrains.Util.Logging;

namespace JetBrains.dotTrace.SdkDaemon.Descriptors
{
  /// <summary>
  /// Entry point for the headless dotTrace SDK daemon.
  /// </summary>
  public static class SdkDaemonProgram
  {
    private const string LogPathArgPrefix = "--log-path=";

    [STAThread]
    public static int EntryPoint()
    {
      // The apartment is set before any other work, matching the STAThread attribute on the entry
      // point.
      JetThreadApartment.STAThread();

      // Initialize dotTrace's file logging BEFORE we do anything that might
      // emit log entries.
      InitFileLogger();

      var exitCode = new ConsoleApplicationExitCode();
      var verdict = JetHost.New
        .OnConsoleEngine(
          // Suppress spammy library output that's not actionable in the daemon
          // log. `EmitCatalogTables` logs the full emit catalog at startup.
          // The package-loader logs every archive it scans. The socket wire
          // logs every TCP frame — useful for debugging RD itself, but
          // overwhelming for normal operation.
          new IFilter[]
          {
            new CategoryNegativeFilter(typeof(EmitCatalogTables)),
            new CategoryNegativeFilter(typeof(LoadedDeployedPackages)),
            new CategoryNegativeFilter(typeof(SocketWire)),
          })
        .OnPackagesInFlatFolderOfAssembly(Assembly.GetExecutingAssembly())
        .Hosted(HostInfo.CreateForCurrentWave("DotTraceSdkDaemon"))
        .InEnvironmentZone<IDotTraceSdkDaemonEnvZone>()
        .CustomConsoleGreeting(() => CLI.GreetingOf("dotTrace SDK Daemon"))
        // Inject the exit-code slot up-front as a custom component so the
        // code passed to JetHost.Exit can be read back after the host has run.
        .CustomAdd(new CustomComponentHostMixin(() => exitCode))
        .CreateAndRun();

      // Honor the exit code that shared framework code (e.g. via JetHost.Exit)
      // asked us to leave Main with, even though our own host-run verdict was
      // Accept. Non-zero captured-exit wins; clean 0 falls through to the verdict.
      if (exitCode.ExitCode.HasValue && exitCode.ExitCode.Value != 0)
        return exitCode.ExitCode.Value;

      // Reached when no non-zero exit code was captured, including when the captured value is null
      // or zero.
      return verdict.ErrorCode;
    }

    /// <summary>
    /// Parse <c>--log-path=&lt;file&gt;</c> and reconfigure dotTrace's logger so
    /// it writes to that file.
    /// </summary>
    private static void InitFileLogger()
    {
      // Any failure here is caught so a bad log path never stops the daemon from starting; the
      // daemon then runs without file logging.
      try
      {
        var argv = Environment.GetCommandLineArgs();
        // Only the first matching argument counts; later ones are ignored. Example:
        // "--log-path=/tmp/d.log" gives "/tmp/d.log".
        string? logPath = ExtractLogPathArg(argv);
        if (string.IsNullOrWhiteSpace(logPath))
          return;

        var path = FileSystemPath.TryParse(logPath);
        if (path.IsEmpty)
          return;

        var dir = path.Directory;
        // The parent directory is created first so logger setup does not fail on a path whose
        // folder does not exist yet.
        if (!dir.IsEmpty && !System.IO.Directory.Exists(dir.FullPath))
          System.IO.Directory.CreateDirectory(dir.FullPath);

        // dotTrace's static Logger.Init() requires IsFileLoggingEnabled=true
        // and LogFileName already set.
        Logger.IsFileLoggingEnabled = true;
        // Both settings must be in place before Init runs, or Init will not start file logging.
        Logger.LogFileName = path;
        Logger.Init();

        // Raise the root log level to Verbose so daemon lifecycle events and
        // any unhandled exceptions surface in the file.
        LogManager.Instance.ApplyTransformation(
          Lifetimes.Lifetime.Eternal,
          "DotTraceSdkDaemon file logging",
          config => config.WithRoot(config.Root.With(null, LoggingLevel.VERBOSE)));
      }
      catch (Exception e)
      {
        // Last-resort: if file logging setup fails, at least surface why
        // on stderr so the harness sees the failure cause.
        Console.Error.WriteLine($"dotTrace SDK Daemon: failed to initialize file logger: {e}");
      }
    }

    private static string? ExtractLogPathArg(string[] args)
    {
      if (args == null) return null;
      foreach (string arg in args)
      {
        // The prefix match is case-sensitive and ordinal, so "--Log-Path=" is not recognised.
        if (arg != null && arg.StartsWith(LogPathArgPrefix, StringComparison.Ordinal))
          return arg.Substring(LogPathArgPrefix.Length);
      }
      return null;
    }

    // Suppress a category globally — deny on it AND accept everything else.
    // dotTrace's Log.Filter chain: every IFilter.Filter(event) is called per
    // event regardless of category; Log.AcceptLogEntry drops the event
    // unless BOTH a listener accepts the category AND some filter returned
    // Accept. So a Deny-only filter, alone, doesn't suppress anything
    // (nothing votes Accept on the surviving categories), and the logger
    // falls back to "no eligible listeners" → events go missing. Pair a
    // negative filter with a passthrough so the surviving categories still
    // get a vote, while the explicitly-named category is a hard Deny.
    private sealed class CategoryNegativeFilter : IFilter
    {
      private readonly string myCategory;
      public CategoryNegativeFilter(Type loggerType)
      {
        // The category is resolved once here, so the per-event check is only a string comparison.
        myCategory = Logger.GetLogger(loggerType).Category;
      }

      public FilterDecision Filter(LogEvent logEvent)
      {
        // A prefix match also suppresses child categories. Serious errors always pass, even from a
        // suppressed category.
        if (logEvent.Category.StartsWith(myCategory, StringComparison.OrdinalIgnoreCase)
            && !logEvent.Level.IsSeriousError())
        {
          return FilterDecision.Deny;
        }
        // Returning Accept for everything else is what keeps other categories logging; see the
        // note on the class.
        return FilterDecision.Accept;
      }
    }
  }

  [ZoneActivator]
  public class ZoneActivator :
    IActivate<JetBrains.DotTrace.Sdk.IDotTraceSdkZone>,
    IActivate<JetBrains.DotTrace.DataStructures.Zones.IDotTraceZone>,
    IActivate<JetBrains.Common.Util.Shell.Remoting.Zones.ILocalSideZone>,
    IActivate<JetBrains.Common.Util.Shell.Remoting.Zones.IRemoteSideZone>,
    IActivate<JetBrains.Common.Util.Shell.IDotCommonSharedZone>,
    IActivate<JetBrains.Common.SubsystemsManagement.ISubsystemsManagementZone>,
    IActivate<JetBrains.Common.Timeline.Framework.Interface.ITimelineFrameworkZone>,
    IActivate<JetBrains.Common.Util.Shell.IViewerOpenerZone>,
    IActivate<JetBrains.SourceView.SourceServices.Interface.IDotCommonSourceViewZone>,
    IActivate<JetBrains.Rider.Model.IRiderModelZone>
  {
  }

  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceSdkDaemonEnvZone>
  {
  }
}
