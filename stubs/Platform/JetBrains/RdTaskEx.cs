// Stand-in for the vendor platform's extension methods on calls and their tasks that code in every
// namespace below the root one finds without importing the protocol's namespaces.
using System.Runtime.CompilerServices;
using JetBrains.Core;
using JetBrains.Rd.Tasks;

namespace JetBrains
{
  public static class RdTaskEx
  {
    public static TRes Sync<TRes>(this IRdCall<Unit, TRes> call, RpcTimeouts timeouts = null) => call.Sync(Unit.Instance, timeouts);

    public static System.Threading.Tasks.Task<T> AsTask<T>(this IRdTask<T> task) => JetBrains.Rd.Tasks.RdTaskEx.AsTask(task);

    public static TaskAwaiter<T> GetAwaiter<T>(this IRdTask<T> task) => task.AsTask().GetAwaiter();
  }
}
