// Stand-in for the vendor platform's DefaultScheduler: runs queued work on the thread pool.
using System;
using System.Threading.Tasks;

namespace JetBrains.Collections.Viewable
{
  public sealed class DefaultScheduler : IScheduler
  {
    public static readonly DefaultScheduler Instance = new DefaultScheduler();

    public void Queue(Action action) => Task.Run(action);
    public bool IsActive => false;
    public bool OutOfOrderExecution => true;
  }
}
