// Stand-in for the vendor platform's extensions of IThreading: queuing an action on the shell's
// main thread, through the shell's locks, which are the threading of the shell.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public static class ThreadingEx
  {
    /// <summary>Runs the action on the main thread (at once where the caller is on it) unless the lifetime has ended.</summary>
    public static void ExecuteOrQueueEx(this IThreading threading, Lifetime lifetime, string name, Action action) =>
      ((IShellLocks)threading).ExecuteOrQueue(lifetime, name, action);
  }
}
