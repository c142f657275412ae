// Stand-in for the vendor platform's RdCall: a remote call. A request message holds the id of the
// request and its value; the answering side runs its handler on its protocol's scheduler and
// sends the result to the request's id: its status, then the value or the fault. A result that is
// a bindable entity is bound on both sides, under the call, for as long as the call is bound, and
// the lifetime that the handler got for its request lasts as long.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rd.Tasks
{
  public class RdCall<TReq, TRes> : RdReactiveBase, IRdCall<TReq, TRes>, IRdEndpoint<TReq, TRes>
  {
    private Func<Lifetime, TReq, RdTask<TRes>> myHandler;

    public RdCall() : this(Impl.Polymorphic<TReq>.Read, Impl.Polymorphic<TReq>.Write, Impl.Polymorphic<TRes>.Read, Impl.Polymorphic<TRes>.Write) { }

    public RdCall(CtxReadDelegate<TReq> readRequest, CtxWriteDelegate<TReq> writeRequest, CtxReadDelegate<TRes> readResponse, CtxWriteDelegate<TRes> writeResponse)
    {
      ReadRequestDelegate = readRequest;
      WriteRequestDelegate = writeRequest;
      ReadResponseDelegate = readResponse;
      WriteResponseDelegate = writeResponse;
    }

    public CtxReadDelegate<TReq> ReadRequestDelegate { get; }
    public CtxWriteDelegate<TReq> WriteRequestDelegate { get; }
    public CtxReadDelegate<TRes> ReadResponseDelegate { get; }
    public CtxWriteDelegate<TRes> WriteResponseDelegate { get; }
    /// <summary>Whether a null value may be sent; the stand-in sends whatever its serializer can write.</summary>
    public bool ValueCanBeNull { get; set; }

    [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public void Set(Func<Lifetime, TReq, RdTask<TRes>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null)
    {
      // The stub ignores both scheduler arguments and only stores the handler, so OnWireReceived
      // calls it on whatever thread delivers the request. The rd library keeps both schedulers: it
      // runs the handler on the handler scheduler and handles cancellation on the cancellation
      // scheduler.
      myHandler = handler;
    }

    public void Set(Func<TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null) =>
      SetSync(handler, cancellationScheduler, handlerScheduler);

    public void Set(Func<Lifetime, TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null) =>
      SetSync(handler, cancellationScheduler, handlerScheduler);

    public void Set(Func<Lifetime, TReq, Task<TRes>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null) =>
      SetAsync(handler, cancellationScheduler, handlerScheduler);

    /// <summary>
    /// Like SetAsync, this overload wraps the handler but does not pass its scheduler arguments on
    /// to Set. In this stub that changes nothing, because Set ignores them anyway.
    /// </summary>
    public void SetSync(Func<TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null)
    {
      Set((lifetime, request) => RdTask<TRes>.Successful(handler(request)));
    }

    public void SetSync(Func<Lifetime, TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null)
    {
      Set((lifetime, request) => RdTask<TRes>.Successful(handler(lifetime, request)));
    }

    /// <summary>The handler is made for the lifetime of each request, then answers it.</summary>
    public void Set(Func<Lifetime, Func<TReq, Task<TRes>>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null) =>
      SetAsync((lifetime, request) => handler(lifetime)(request), cancellationScheduler, handlerScheduler);

    public void SetAsync(Func<Lifetime, TReq, Task<TRes>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null)
    {
      Set((lifetime, request) => handler(lifetime, request).ToRdTask());
    }

    public override void OnWireReceived(UnsafeReader reader)
    {
      var ctx = SerializationContext;
      var taskId = RdId.Read(reader);
      var wire = Proto.Wire;
      var requestLifetime = BindLifetime.CreateNested();
      RdTask<TRes> task;
      try
      {
        var request = ReadRequestDelegate(ctx, reader);
        if (myHandler == null) throw new InvalidOperationException($"No handler is set for the call '{Name}'");
        task = myHandler(requestLifetime.Lifetime, request);
      }
      catch (Exception e)
      {
        task = RdTask<TRes>.Faulted(e);
      }
      task.Result.Advise(requestLifetime.Lifetime, result =>
      {
        if (result == null) return;
        if (result.Status == RdTaskStatus.Success) BindValue(BindLifetime, result.Result, "$");
        wire.Send(taskId, writer =>
        {
          writer.Write((int)result.Status);
          if (result.Status == RdTaskStatus.Success)
          {
            WriteResponseDelegate(ctx, writer, result.Result);
          }
          else if (result.Status == RdTaskStatus.Faulted)
          {
            writer.Write(result.Error.ReasonTypeFqn);
            writer.Write(result.Error.ReasonMessage);
            writer.Write(result.Error.ReasonAsText);
          }
        });
        // A bindable result lives on with the call, and so does the request's lifetime that the
        // handler gave it; any other request ends with its answer.
        if (!(result.Status == RdTaskStatus.Success && result.Result is IRdBindable)) requestLifetime.Terminate();
      });
    }

    public IRdTask<TRes> Start(TReq request, IScheduler responseScheduler = null) => Start(Lifetime.Eternal, request, responseScheduler);

    public IRdTask<TRes> Start(Lifetime lifetime, TReq request, IScheduler responseScheduler = null)
    {
      return StartInternal(lifetime, request, responseScheduler ?? WireScheduler);
    }

    private RdTask<TRes> StartInternal(Lifetime lifetime, TReq request, IScheduler responseScheduler)
    {
      if (!IsBound) throw new InvalidOperationException($"The call '{GetType().Name}' is not bound");
      var task = new RdTask<TRes>();
      var ctx = SerializationContext;
      var proto = Proto;
      var taskId = proto.Identities.Next(RdId);
      var responseLifetime = Lifetime.Intersect(lifetime, BindLifetime).CreateNested();
      responseLifetime.Lifetime.OnTermination(() => task.SetCancelled());
      proto.Wire.Advise(responseLifetime.Lifetime, new ResponseReceiver(taskId, ctx, this, task, responseScheduler, responseLifetime));
      proto.Wire.Send(RdId, writer =>
      {
        taskId.Write(writer);
        WriteRequestDelegate(ctx, writer, request);
      });
      return task;
    }

    public TRes Sync(TReq request, RpcTimeouts timeouts = null)
    {
      timeouts ??= RpcTimeouts.Default;
      var task = StartInternal(Lifetime.Eternal, request, SynchronousScheduler.Instance);
      using var done = new ManualResetEventSlim();
      task.Result.Advise(Lifetime.Eternal, result =>
      {
        if (result != null) done.Set();
      });
      var wait = timeouts.ErrorAwaitTime >= TimeSpan.FromMilliseconds(int.MaxValue) ? Timeout.InfiniteTimeSpan : timeouts.ErrorAwaitTime;
      if (!done.Wait(wait))
      {
        task.SetCancelled();
        throw new TimeoutException($"Sync execution of the call '{Name}' did not end in {timeouts.ErrorAwaitTime}");
      }
      return task.Result.Value.Unwrap();
    }

    public override void Print(PrettyPrinter printer) => printer.Print("RdCall");

    public static RdCall<TReq, TRes> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<TReq> readRequest, CtxWriteDelegate<TReq> writeRequest, CtxReadDelegate<TRes> readResponse, CtxWriteDelegate<TRes> writeResponse)
    {
      return new RdCall<TReq, TRes>(readRequest, writeRequest, readResponse, writeResponse).WithId(RdId.Read(reader));
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdCall<TReq, TRes> value) => value.RdId.Write(writer);

    private sealed class ResponseReceiver : IRdWireable
    {
      private readonly SerializationCtx myCtx;
      private readonly RdCall<TReq, TRes> myCall;
      private readonly RdTask<TRes> myTask;
      private readonly LifetimeDefinition myLifetime;

      public ResponseReceiver(RdId id, SerializationCtx ctx, RdCall<TReq, TRes> call, RdTask<TRes> task, IScheduler scheduler, LifetimeDefinition lifetime)
      {
        RdId = id;
        myCtx = ctx;
        myCall = call;
        myTask = task;
        WireScheduler = scheduler;
        myLifetime = lifetime;
      }

      public RdId RdId { get; }
      public IScheduler WireScheduler { get; }

      public void OnWireReceived(UnsafeReader reader)
      {
        var status = (RdTaskStatus)reader.ReadInt();
        switch (status)
        {
          case RdTaskStatus.Success:
            var value = myCall.ReadResponseDelegate(myCtx, reader);
            myCall.BindValue(myCall.BindLifetime, value, "$");
            myTask.Set(value);
            break;
          case RdTaskStatus.Canceled:
            myTask.SetCancelled();
            break;
          default:
            myTask.Set(new RdFault(reader.ReadString(), reader.ReadString(), reader.ReadString()));
            break;
        }
        myLifetime.Terminate();
      }
    }
  }
}
