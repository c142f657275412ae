using System.Collections.Generic;
using System.Linq;
using Mono.Debugging.Autofac;
using Threading;

namespace Mono.Debugging.Tools
{
  /// <summary>
  /// What the operations controller hands the cookies it cancels on the main thread to. The operations of completed cookies
  /// run their last steps on the main thread, so it cannot wait for them as another thread does: when the process exits or
  /// is detached, the immediate evaluations must end first, and the main thread's queue is pumped until every such cookie
  /// is completed; otherwise they complete later, when the main thread gets to them.
  /// </summary>
  [DebuggerSessionComponent]
  public class GlobalCancellable : IGlobalCancellable
  {
    private readonly IQueuedTasks myQueuedTasks;

    public GlobalCancellable(IQueuedTasks queuedTasks)
    {
      myQueuedTasks = queuedTasks;
    }

    public void Cancel(IEnumerable<ICancellationCookie> cookies, bool needToCompleteImmediateEvaluations)
    {
      if (!needToCompleteImmediateEvaluations)
        return;
      var completed = cookies.OfType<ICompletedCancellationCookie>().ToArray();
      myQueuedTasks.Pump(() => completed.All(x => x.IsCompleted));
    }
  }
}
