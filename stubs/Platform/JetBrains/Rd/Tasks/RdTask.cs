// Stand-in for the vendor platform's RdTask: a result that is set once.
using System;
using JetBrains.Collections.Viewable;

namespace JetBrains.Rd.Tasks
{
  public class RdTask<T> : IRdTask<T>
  {
    private readonly ViewableProperty<RdTaskResult<T>> myResult = new ViewableProperty<RdTaskResult<T>>();
    private readonly object myLock = new object();

    public IReadonlyProperty<RdTaskResult<T>> Result => myResult;

    public bool IsCompleted
    {
      get
      {
        lock (myLock) return myResult.HasValue;
      }
    }

    public bool SetResult(RdTaskResult<T> result)
    {
      lock (myLock)
      {
        if (myResult.HasValue) return false;
        myResult.Value = result;
        return true;
      }
    }

    public void Set(T value) => SetResult(RdTaskResult<T>.Success(value));
    public void Set(Exception exception) => SetResult(RdTaskResult<T>.Faulted(exception));
    public void SetCancelled() => SetResult(RdTaskResult<T>.Cancelled());

    public static RdTask<T> Successful(T value)
    {
      var task = new RdTask<T>();
      task.Set(value);
      return task;
    }

    public static RdTask<T> Faulted(Exception exception)
    {
      var task = new RdTask<T>();
      task.Set(exception);
      return task;
    }

    public static RdTask<T> Cancelled()
    {
      var task = new RdTask<T>();
      task.SetCancelled();
      return task;
    }
  }

  public static class RdTask
  {
    public static RdTask<T> Successful<T>(T value) => RdTask<T>.Successful(value);
    public static RdTask<T> Faulted<T>(Exception exception) => RdTask<T>.Faulted(exception);
    public static RdTask<T> Cancelled<T>() => RdTask<T>.Cancelled();
  }
}
