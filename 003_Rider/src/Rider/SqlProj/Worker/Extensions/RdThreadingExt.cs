/*
 * Runs work on an Rd scheduler from another thread, either blocking until it finishes or only
 * queuing it, and skips it once the relevant lifetimes end. The blocking QueueAndWait overloads
 * wait on an event fired when a nested lifetime ends and rethrow the action's exception on the
 * caller's thread. The IfAlive helpers check the model's lifetime before using its protocol
 * scheduler, then check the caller's lifetime again when the work runs.
 */
using System;
using System.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using Rider.SqlProj.Worker.Rd;

namespace Rider.SqlProj.Worker.Extensions
{
  static class RdThreadingExt
  {
    public static T QueueAndWait<T>(this IScheduler scheduler, Func<T> action,
      CancellationToken? cancellationToken = null)
    {
      // Turns the optional token into a lifetime: cancelling terminates this definition, which
      // ends the wait early. With no token, using receives null and disposes nothing.
      var cancellationSource = new LifetimeDefinition();
      var lifetimeDef = cancellationSource.Lifetime;
      using (cancellationToken?.Register(() => cancellationSource.Terminate()))
      {
        return scheduler.QueueAndWait(action, lifetimeDef);
      }
    }

    public static T QueueAndWait<T>(this IScheduler scheduler, Func<T> action, Lifetime lifetime)
    {
      var result = default(T);
      Exception? exception = null;

      // AutoResetEvent keeps a Set that arrives before WaitOne, so an action that runs inline on
      // the calling thread does not block the wait.
      using (var waiter = new AutoResetEvent(false))
      {
        using (var callLifetimeDef = lifetime.CreateNested())
        {
          // The nested lifetime ends in the finally after the action ran, or earlier when the
          // outer lifetime terminates; either way WaitOne returns, and in the second case the
          // method returns default(T).
          callLifetimeDef.Lifetime.OnTermination(() => waiter.Set());

          // Sorry for formatting, fixes MelbeTra internal implementation warnings
          scheduler.InvokeOrQueue(() =>
          {
            try
            {
              result = action();
            }
            catch (Exception ex)
            {
              exception = ex;
            }
            finally
            {
              callLifetimeDef.Terminate();
            }
          });

          // Blocks the caller until the action has run or the lifetime has ended.
          waiter.WaitOne();
        }
      }

      // Rethrows the action's exception on the waiting thread after the event and nested lifetime
      // are disposed.
      if (exception is not null)
        throw exception;

      return result;
    }

    public static void QueueAndWait(this IScheduler scheduler, Action action, Lifetime lifetime)
    {
      Exception? exception = null;
      using (var waiter = new AutoResetEvent(false))
      {
        using (var callLifetimeDef = lifetime.CreateNested())
        {
          callLifetimeDef.Lifetime.OnTermination(() => waiter.Set());

          // Sorry for formatting, fixes MelbeTra internal implementation warnings
          scheduler.InvokeOrQueue(() =>
          {
            try
            {
              action();
            }
            catch (Exception ex)
            {
              exception = ex;
            }
            finally
            {
              callLifetimeDef.Terminate();
            }
          });

          waiter.WaitOne();
        }
      }

      if (exception is not null)
        throw exception;
    }

    public static void InvokeOrQueueIfAlive<T>(this RdModel<T> rdModel, Action action)
      where T : RdBindableBase
    {
      rdModel.InvokeOrQueueIfAlive(rdModel.Lifetime, action);
    }

    public static void InvokeOrQueueIfAlive<T>(this RdModel<T> rdModel, Lifetime lifetime, Action action)
      where T : RdBindableBase
    {
      // The cookie guards only the queuing; the queued closure checks the caller's lifetime again
      // when it actually runs.
      using var cookie = rdModel.Lifetime.UsingExecuteIfAlive();
      if (!cookie.Succeed)
        return;

      rdModel.Model.GetProtoOrThrow().Scheduler.InvokeOrQueue(() =>
      {
        if (lifetime.IsAlive)
        {
          action();
        }
      });
    }

    public static TResult? QueueAndWaitIfAlive<TRd, TResult>(this RdModel<TRd> rdModel, Lifetime lifetime,
      Func<TResult?> func) where TRd : RdBindableBase
    {
      using var cookie = rdModel.Lifetime.UsingExecuteIfAlive();
      // Yields default both when the model's lifetime has ended and when the given lifetime ended
      // before func ran.
      return !cookie.Succeed ? default : rdModel.Model.GetProtoOrThrow().Scheduler.QueueAndWait(() =>
      {
        return lifetime.IsAlive ? func() : default;
      }, lifetime);
    }

    public static void QueueAndWaitIfAlive<T>(this RdModel<T> rdModel, Lifetime lifetime, Action action)
      where T : RdBindableBase
    {
      using var cookie = rdModel.Lifetime.UsingExecuteIfAlive();
      if (!cookie.Succeed)
        return;

      rdModel.Model.GetProtoOrThrow().Scheduler.QueueAndWait(() =>
      {
        if (lifetime.IsAlive)
        {
          action();
        }
      }, lifetime);
    }
  }
}
