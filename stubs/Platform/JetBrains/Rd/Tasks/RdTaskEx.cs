// Stand-in for the vendor platform's extension methods on calls and their tasks.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Tasks
{
  public static class RdTaskEx
  {
    /// <summary>Answers the call with the handler's task, named with its request and response types.</summary>
    public static void SetAsync<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<Lifetime, TReq, Task<TRes>> handler) =>
      endpoint.SetAsync(handler, null, null);

    /// <summary>An RdTask that completes (with Unit) when the task does.</summary>
    public static RdTask<JetBrains.Core.Unit> ToRdTask(this System.Threading.Tasks.Task task) =>
      task.ContinueWith(t => { t.GetAwaiter().GetResult(); return JetBrains.Core.Unit.Instance; }, System.Threading.Tasks.TaskScheduler.Default).ToRdTask();

    /// <summary>Handles the task's result once it comes (not the empty value before it), while the lifetime lasts.</summary>
    public static void AdviseOnce<T>(this IReadonlyProperty<RdTaskResult<T>> result, Lifetime lifetime, Action<RdTaskResult<T>> handler)
    {
      var once = lifetime.CreateNested();
      result.Advise(once.Lifetime, value =>
      {
        if (value == null || !once.Lifetime.IsAlive) return;
        once.Terminate();
        handler(value);
      });
    }

    public static Task<T> AsTask<T>(this IRdTask<T> task)
    {
      var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
      task.Result.Advise(Lifetime.Eternal, result =>
      {
        if (result == null) return;
        switch (result.Status)
        {
          case RdTaskStatus.Success: source.TrySetResult(result.Result); break;
          case RdTaskStatus.Canceled: source.TrySetCanceled(); break;
          default: source.TrySetException(result.Error); break;
        }
      });
      return source.Task;
    }

    public static RdTask<T> ToRdTask<T>(this Task<T> task)
    {
      var result = new RdTask<T>();
      task.ContinueWith(t =>
      {
        if (t.IsCanceled) result.SetCancelled();
        else if (t.IsFaulted) result.Set(t.Exception!.InnerExceptions.Count == 1 ? t.Exception.InnerException! : t.Exception);
        else result.Set(t.Result);
      }, TaskContinuationOptions.ExecuteSynchronously);
      return result;
    }

    /// <summary>Answers each request with the handler's task.</summary>
    public static void SetRdTask<TReq, TRes>(this RdCall<TReq, TRes> call, Func<Lifetime, TReq, RdTask<TRes>> handler) => call.Set(handler);

    /// <summary>Answers each request synchronously with the handler's result.</summary>
    public static void Set<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<TReq, TRes> handler) => endpoint.SetSync(handler);

    public static void SetVoid<TReq>(this IRdEndpoint<TReq, Unit> endpoint, Action<TReq> handler)
    {
      endpoint.SetSync(request =>
      {
        handler(request);
        return Unit.Instance;
      });
    }

    public static void SetVoid<TReq>(this IRdEndpoint<TReq, Unit> endpoint, Action<TReq> handler, IScheduler cancellationScheduler, IScheduler handlerScheduler)
    {
      endpoint.SetSync(request =>
      {
        handler(request);
        return Unit.Instance;
      }, cancellationScheduler, handlerScheduler);
    }

    public static void Set<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null) =>
      endpoint.SetSync(handler, cancellationScheduler, handlerScheduler);

    public static void Set<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<Lifetime, TReq, Task<TRes>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null) =>
      endpoint.SetAsync(handler, cancellationScheduler, handlerScheduler);

    public static void SetAsync<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<Lifetime, TReq, RdTask<TRes>> handler) => endpoint.Set(handler);

    /// <summary>Answers each request with the handler's result, which it computes on the task scheduler.</summary>
    public static void Set<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<TReq, TRes> handler, TaskScheduler scheduler) =>
      endpoint.SetAsync((lifetime, request) => Task.Factory.StartNew(() => handler(request), lifetime, TaskCreationOptions.None, scheduler));

    /// <summary>Answers each request with the handler's task, which the handler starts on the task scheduler.</summary>
    public static void Set<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<Lifetime, TReq, RdTask<TRes>> handler, TaskScheduler scheduler) =>
      endpoint.SetAsync((lifetime, request) => Task.Factory.StartNew(() => handler(lifetime, request).AsTask(), lifetime, TaskCreationOptions.None, scheduler).Unwrap());

    /// <summary>Answers each request with the task of the handler, which starts on the task scheduler.</summary>
    public static void Set<TReq, TRes>(this IRdEndpoint<TReq, TRes> endpoint, Func<Lifetime, TReq, Task<TRes>> handler, TaskScheduler asyncScheduler) =>
      endpoint.SetAsync((lifetime, request) => Task.Factory.StartNew(() => handler(lifetime, request), lifetime, TaskCreationOptions.None, asyncScheduler).Unwrap());

    public static void SetVoidAsync<TReq>(this IRdEndpoint<TReq, Unit> endpoint, Func<Lifetime, TReq, Task> handler)
    {
      endpoint.SetAsync(async (lifetime, request) =>
      {
        await handler(lifetime, request);
        return Unit.Instance;
      });
    }


    public static System.Runtime.CompilerServices.TaskAwaiter<T> GetAwaiter<T>(this IRdTask<T> task) => task.AsTask().GetAwaiter();

    public static Task<TRes> StartAsTask<TReq, TRes>(this IRdCall<TReq, TRes> call, Lifetime lifetime, TReq request) =>
      call.Start(lifetime, request).AsTask();
  }
}
