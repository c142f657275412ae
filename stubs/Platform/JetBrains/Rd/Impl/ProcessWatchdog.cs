// Stand-in for the vendor platform's ProcessWatchdog: checks twice a second whether a process is
// still running and, once it is not, runs the given action (by default: exit this process). When
// a graceful period is given, this process exits by force if it is still running that long
// after the action.
using System;
using System.Diagnostics;
using System.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Impl
{
  public static class ProcessWatchdog
  {
    private static readonly ILog ourLog = Log.GetLog(typeof(ProcessWatchdog));
    private static readonly TimeSpan ourPollInterval = TimeSpan.FromMilliseconds(500);

    public class Options
    {
      public Options(int pid, Lifetime lifetime)
      {
        Pid = pid;
        Lifetime = lifetime;
      }

      public int Pid { get; }
      public Lifetime Lifetime { get; }
      public TimeSpan? GracefulShutdownPeriod { get; set; }
      public Action KillCurrentProcess { get; set; } = () => Environment.Exit(0);
    }

    public static void StartWatchdogForPid(Options options)
    {
      var thread = new Thread(() =>
      {
        while (options.Lifetime.IsAlive && IsProcessAlive(options.Pid)) Thread.Sleep(ourPollInterval);
        if (!options.Lifetime.IsAlive) return;
        ourLog.Info($"Parent process {options.Pid} is not running");
        options.KillCurrentProcess();
        if (options.GracefulShutdownPeriod is { } period)
        {
          Thread.Sleep(period);
          ourLog.Warn($"The process did not end within {period} after its parent: exiting");
          Environment.Exit(1);
        }
      }) { Name = "ProcessWatchdog " + options.Pid, IsBackground = true };
      thread.Start();
    }

    public static void StartWatchdogForPid(int pid, Lifetime lifetime, TimeSpan? gracefulShutdownPeriod = null, Action killProcess = null)
    {
      var options = new Options(pid, lifetime) { GracefulShutdownPeriod = gracefulShutdownPeriod };
      if (killProcess != null) options.KillCurrentProcess = killProcess;
      StartWatchdogForPid(options);
    }

    public static void StartWatchdogForPid(int pid, Action killProcess) => StartWatchdogForPid(pid, Lifetime.Eternal, null, killProcess);

    /// <summary>Watches the process whose id the environment variable holds, waiting the given time after it exits before the action.</summary>
    public static void StartWatchdogForPidEnvironmentVariable(string environmentVariable, Lifetime lifetime, TimeSpan waitingAfterExit, Action action)
    {
      var value = Environment.GetEnvironmentVariable(environmentVariable);
      if (!int.TryParse(value, out var pid))
      {
        ourLog.Warn($"Environment variable {environmentVariable} holds no process id ('{value}'): no watchdog");
        return;
      }
      StartWatchdogForPid(pid, lifetime, null, () =>
      {
        Thread.Sleep(waitingAfterExit);
        action();
      });
    }

    public static bool IsProcessAlive(int pid)
    {
      try
      {
        using var process = Process.GetProcessById(pid);
        return !process.HasExited;
      }
      catch (ArgumentException)
      {
        return false;
      }
      catch (InvalidOperationException)
      {
        return false;
      }
    }
  }
}
