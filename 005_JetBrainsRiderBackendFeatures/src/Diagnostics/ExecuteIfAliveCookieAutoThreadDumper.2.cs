/*
 * Installs a process-wide lifetime diagnostics hook that, when handed a lifetime with an
 * unreleased executeIfAliveCookie, asks the frontend through the rd model to collect a thread dump
 * of the current process and returns that dump's text. The locker and the captured currentTask let
 * only one collection run at a time. If no dump text comes back, the task instead polls until the
 * lifetime stops executing or a minute passes, then yields null. In lightweight backend mode no
 * hook is installed.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Collections;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class ExecuteIfAliveCookieAutoThreadDumper
  {
    public ExecuteIfAliveCookieAutoThreadDumper(ILogger logger, RdShellModel rdShellModel)
    {
      if (BackendMode.IsLightweight)
        return;
      var locker = new object();
      Task<string> currentTask = null;
      LifetimeDefinition.AdditionalDiagnostics = new LifetimeDefinition.AdditionalDiagnosticsInfo(true, lf =>
      {
        lock (locker)
        {
          // While an earlier collection is still running, further requests get null, so a burst of
          // diagnostics triggers a single dump.
          if (currentTask != null && !currentTask.IsCompleted)
            return null;
          var collectBackendDumpArgs = new CollectBackendDumpArgs(Process.GetCurrentProcess().Id,
            $"There is an unreleased executeIfAliveCookie for lifetime: {lf}");
          return currentTask = GetThreadDumpsAsync(lf, logger, rdShellModel, collectBackendDumpArgs);
        }
      });
    }

    private static async Task<string> GetThreadDumpsAsync(Lifetime lifetime, ILogger logger,
      RdShellModel rdShellModel, CollectBackendDumpArgs collectBackendDumpArgs)
    {
      var result = await ThreadDumpsAsyncSafe(logger, rdShellModel, collectBackendDumpArgs).ConfigureAwait(false);
      if (result != null)
        return result;

      // the dump was not collected or is empty
      var stopwatch = LocalStopwatch.StartNew();
      // Checks every 500 ms, so the wait covers about 120 polls at most.
      while (lifetime.ExecutingCount != 0 && stopwatch.Elapsed < 1.Minute())
      {
        await Task.Delay(500);
      }
      return null;
    }

    private static async Task<string> ThreadDumpsAsyncSafe(ILogger logger, RdShellModel rdShellModel,
      CollectBackendDumpArgs collectBackendDumpArgs)
    {
      try
      {
        // The call runs under Lifetime.Eternal, so it is not cut short by any component lifetime.
        var resultFile = await
          rdShellModel.CollectBackendDump.Start(Lifetime.Eternal, collectBackendDumpArgs).AsTask().ConfigureAwait(false);

        if (resultFile == null)
          return null;

        var dump = logger.Catch(() => resultFile.ToFileSystemPathNoCache().ReadAllText2().Text);
        // Whitespace-only text counts as no dump, which sends the caller into its waiting loop.
        return dump.IsNullOrWhitespace() ? null : dump;
      }
      catch (Exception e) when (!e.IsOperationCanceled())
      {
        // Cancellation exceptions skip this handler and propagate to the caller, while other
        // failures are logged and turned into null.
        logger.Warn(e, "Failed to collect thread dumps");
        return null;
      }
    }
  }
}
