// Stand-in for the vendor platform's SingleThreadExecutor: runs queued actions in order on one
// thread of its own, while its lifetime lasts.
using System;
using System.Collections.Concurrent;
using System.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util.Logging;

namespace JetBrains.Util.Threading.Tasks
{
  public sealed class SingleThreadExecutor
  {
    private readonly BlockingCollection<Action> myQueue = new BlockingCollection<Action>();

    public SingleThreadExecutor(Lifetime lifetime, ITaskHost tasks, string name)
    {
      var thread = new Thread(() =>
      {
        try
        {
          foreach (var action in myQueue.GetConsumingEnumerable(lifetime))
          {
            try
            {
              action();
            }
            catch (Exception e)
            {
              Logger.GetLogger<SingleThreadExecutor>().Error(e, $"{name}: queued action failed");
            }
          }
        }
        catch (OperationCanceledException)
        {
        }
      }) { Name = name, IsBackground = true };
      thread.Start();
    }

    public void Queue(Action action) => myQueue.Add(action);
  }
}
