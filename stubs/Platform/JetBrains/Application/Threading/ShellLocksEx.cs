// Stand-in for the vendor platform's shell-lock helpers: work queued to the main thread through the
// reentrancy guard, run while its lifetime is alive.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public static class ShellLocksEx
  {
    public static void Queue(this IShellLocks locks, Lifetime lifetime, string name, Action action) =>
      locks.ReentrancyGuard.Queue(lifetime, name, action);
  }
}
