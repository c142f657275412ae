// Stand-in for the vendor platform's ShellLifetimes: work started in the background for a lifetime.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public static class ShellLifetimes
  {
    /// <summary>Runs the work on the thread pool; it is cancelled (not started) once the lifetime has ended.</summary>
    public static Task StartBackgroundAsync(Lifetime lifetime, Func<Task> action) => Task.Run(action, lifetime);
  }
}
