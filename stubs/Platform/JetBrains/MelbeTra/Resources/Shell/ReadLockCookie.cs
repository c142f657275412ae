// Stand-in for the vendor platform's ReadLockCookie: holds the shell's read lock until disposed.
using System;
using JetBrains.Application.Threading;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public static class ReadLockCookie
  {
    public static IDisposable Create() => ShellLocks.EnterReadLock();

    /// <summary>The function's result, computed under the read lock.</summary>
    public static T Execute<T>(Func<T> function)
    {
      using (Create()) return function();
    }

    /// <summary>Runs the action under the read lock.</summary>
    public static void Execute(Action action)
    {
      using (Create()) action();
    }
  }
}
