// Stand-in for the vendor platform's AsyncManualResetEvent: an event that awaiting callers wait
// for until it is set.
using System.Threading.Tasks;

namespace JetBrains.Util.Threading
{
  public sealed class AsyncManualResetEvent
  {
    private readonly TaskCompletionSource<bool> mySet = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

    public Task WaitAsync() => mySet.Task;

    public void Set() => mySet.TrySetResult(true);
  }
}
