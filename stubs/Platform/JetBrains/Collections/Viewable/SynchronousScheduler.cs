// Stand-in for the vendor platform's SynchronousScheduler: runs queued work at once, on the
// calling thread.
using System;

namespace JetBrains.Collections.Viewable
{
  public sealed class SynchronousScheduler : IScheduler
  {
    public static readonly SynchronousScheduler Instance = new SynchronousScheduler();

    public void Queue(Action action) => action();
    public bool IsActive => true;
    public bool OutOfOrderExecution => false;
  }
}
