/*
 * Runs queued actions one at a time, in the order they were queued, on a single background thread
 * that the constructor starts. When the lifetime ends, no new actions are accepted, and the thread
 * exits once it has run the actions still waiting.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.AvaloniaExternal.Host;

public class AvaloniaScheduler : IScheduler
{
  private readonly ILogger _logger = Logger.GetLogger("AvaloniaScheduler");
  private readonly BlockingCollection<Action> _tasks = new BlockingCollection<Action>();

  public virtual bool IsActive => true;
  public virtual bool OutOfOrderExecution => false;

  public AvaloniaScheduler(Lifetime lifetime)
  {
    // After CompleteAdding, the consuming loop still yields the actions already queued and then
    // ends, which lets the thread finish.
    lifetime.OnTermination(() => _tasks.CompleteAdding());

    // The thread is a background thread, so it does not keep the process alive.
    var thread = new Thread(_ => SchedulerLoop()) { IsBackground = true };
    thread.Start();
  }
  
  private void SchedulerLoop()
  {
    try
    {
      // An exception from any action is logged, and the loop goes on with the next action.
      foreach (var task in _tasks.GetConsumingEnumerable())
      {
        try
        {
          task.Invoke();
        }
        catch (Exception e)
        {
          _logger.LogException(e);
        }
      }
    }
    catch (Exception e)
    {
      _logger.LogException(e);
    }
  }

  public virtual void Queue([NotNull] Action action)
  {
    try
    {
      // Once adding is complete, TryAdd throws InvalidOperationException, so an action queued
      // after the lifetime ends is dropped without an error.
      _tasks.TryAdd(action);
    }
    catch (InvalidOperationException)
    {
    }
  }
}
