using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;

namespace DPA.Monitoring.Protocol
{
  public static class RdCallEx
  {
    /// <summary>Starts a call that takes no argument.</summary>
    public static IRdTask<TRes> Start<TRes>(this RdCall<Unit, TRes> call, Lifetime lifetime) => call.Start(lifetime, Unit.Instance);
  }
}
