// Stand-in for the vendor platform's IRdEndpoint: the side of a call that answers it.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Tasks
{
  public interface IRdEndpoint<TReq, TRes>
  {
    void Set(Func<Lifetime, TReq, RdTask<TRes>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null);
    void SetSync(Func<TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null);
    void Set(Func<TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null);
    void SetSync(Func<Lifetime, TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null);
    void Set(Func<Lifetime, TReq, TRes> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null);
    void SetAsync(Func<Lifetime, TReq, Task<TRes>> handler, IScheduler cancellationScheduler = null, IScheduler handlerScheduler = null);
  }
}
