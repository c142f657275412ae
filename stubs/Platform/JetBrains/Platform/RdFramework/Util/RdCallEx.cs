// Stand-in for the vendor platform's RdCallEx: a synchronous protocol call that waits at most the
// time given (without one, as long as it takes).
using System;
using JetBrains.Rd.Tasks;

namespace JetBrains.Platform.RdFramework.Util
{
  public static class RdCallEx
  {
    public static TRes SyncInterruptible<TReq, TRes>(this IRdCall<TReq, TRes> call, TReq request, TimeSpan? timeout = null, ExchangeMoments moments = ExchangeMoments.None) =>
      call.Sync(request, timeout == null ? RpcTimeouts.Maximal : new RpcTimeouts(timeout.Value, timeout.Value));

    /// <summary>The same, checking for an interruption every period of milliseconds while it waits (the stand-in's reads are
    /// not interrupted, so it waits at once for the whole time).</summary>
    public static TRes SyncInterruptible<TReq, TRes>(this IRdCall<TReq, TRes> call, TReq request, TimeSpan timeout, int interruptionCheckPeriodMs) =>
      call.SyncInterruptible(request, timeout);
  }
}
