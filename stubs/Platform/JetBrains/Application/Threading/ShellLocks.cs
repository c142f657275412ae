// Stand-in for the vendor platform's shell locks: the main thread is the thread that created the
// shell (the one that later runs the dispatcher), whose dispatcher runs the reentrancy guard's
// queue; background tasks run on the default scheduler.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Threading
{
  [ShellComponent]
  public class ShellLocks : IShellLocks, ITaskHost
  {
    private readonly Thread myMainThread = Thread.CurrentThread;

    public ReentrancyGuard ReentrancyGuard { get; } = new ReentrancyGuard(JetBrains.Threading.JetDispatcher.CurrentDispatcher);

    public ITaskHost Tasks => this;
    public TaskScheduler Scheduler => TaskScheduler.Default;
    public bool IsOnMainThread() => Thread.CurrentThread == myMainThread;

    public void AssertMainThread()
    {
      if (!IsOnMainThread()) throw new InvalidOperationException($"Must run on the main thread, runs on '{Thread.CurrentThread.Name}'");
    }
  }
}
