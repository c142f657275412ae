/*
 * Installs a process-wide hook on lifetime diagnostics. When a lifetime still holds an unreleased
 * execute-if-alive cookie, the hook asks the shell model to collect a dump of the backend process
 * and returns the dump file's text. A shared stopwatch throttles these requests to one per ten
 * seconds.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [ShellComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public class ExecuteIfAliveCookieAutoThreadDumper
  {
    public ExecuteIfAliveCookieAutoThreadDumper(ILogger logger, RdShellModel rdShellModel)
    {
      var stopwatch = new Stopwatch();
      var timeout = TimeSpan.FromSeconds(10);
      LifetimeDefinition.AdditionalDiagnostics = new LifetimeDefinition.AdditionalDiagnosticsInfo(true, lf =>
      {
        // The lock makes the check and the restart one step across threads. For example, a call 3
        // s after the last request returns null, and one 12 s after restarts the stopwatch and
        // goes ahead.
        lock (stopwatch)
        {
          if (stopwatch.IsRunning && stopwatch.Elapsed < timeout) return null;
          stopwatch.Restart();
        }
        var args = new CollectBackendDumpArgs(Process.GetCurrentProcess().Id,
          $"There is an unreleased executeIfAliveCookie for lifetime: {lf}");
        // Lifetime.Eternal means this side never cancels the request. The continuation runs
        // synchronously on the thread that completes it.
        return rdShellModel.CollectBackendDump.Start(Lifetime.Eternal, args, SynchronousScheduler.Instance).AsTask()
          .ContinueWith<string>(
            task =>
            {
              // A faulted or cancelled request, a null file path, or a read that throws (caught by
              // logger.Catch) all give null instead of an exception.
              if (task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
              {
                var file = task.Result;
                if (file == null) return null;
                return logger.Catch(() => file.ToFileSystemPathNoCache().ReadAllText2().Text);
              }
              return null;
            }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, SynchronousScheduler.Instance);
      });
    }
  }
}
