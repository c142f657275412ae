// Stand-in for the vendor platform's IRdCall: the side of a call that makes it.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Tasks
{
  public interface IRdCall<TReq, TRes>
  {
    TRes Sync(TReq request, RpcTimeouts timeouts = null);
    IRdTask<TRes> Start(TReq request, IScheduler responseScheduler = null);
    IRdTask<TRes> Start(Lifetime lifetime, TReq request, IScheduler responseScheduler = null);
  }
}
