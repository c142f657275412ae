// Stand-in for the vendor platform's handlers of remote calls with a progress: the handler gets a
// progress of the request, cancelled when the request's lifetime ends.
using System;
using JetBrains.Application.Progress;
using JetBrains.Rd.Tasks;

namespace JetBrains.RdBackend.Common.Features.Util
{
  public static class RdCallProgressEx
  {
    public static void Set<TReq, TRes>(this RdCall<TReq, TRes> call, Func<TReq, IProgressIndicator, TRes> handler) =>
      call.SetSync((lifetime, request) => handler(request, new ProgressIndicator(lifetime)));
  }
}
