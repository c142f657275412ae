// Stand-in for the vendor platform's WriteLockCookie: holds the shell's write lock until disposed
// (the names say who holds it).
using System;
using JetBrains.Application.Threading;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public static class WriteLockCookie
  {
    public static IDisposable Create(bool condition) => condition ? ShellLocks.EnterWriteLock() : JetBrains.DataFlow.Disposable.CreateAction(() => { });

    public static IDisposable Create(string file = null, string member = null) => ShellLocks.EnterWriteLock();
  }
}
