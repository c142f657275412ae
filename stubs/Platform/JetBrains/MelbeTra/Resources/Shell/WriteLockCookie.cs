// Stand-in for the vendor platform's WriteLockCookie: holds the shell's write lock until disposed.
using System;
using JetBrains.Application.Threading;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public static class WriteLockCookie
  {
    public static IDisposable Create(bool condition = true) => condition ? Shell.Instance.GetComponent<IShellLocks>().UsingWriteLock() : JetBrains.DataFlow.Disposable.CreateAction(() => { });
  }
}
