using System;
using Mono.Debugging.Tools;
using Threading;
using Xunit;

// The session's operations: what the main thread cancels when the debuggee is detached.
public sealed class OperationsTests
{
  [Fact]
  public void DetachingOnTheMainThreadWaitsForTheEvaluationsThatMustComplete()
  {
    using var session = new TestSession(_ => { });
    var queuedTasks = session.GetComponent<IQueuedTasks>();
    var controller = session.OperationsController;
    var evaluation = controller.GetCompletedCancellationCookie("evaluation");
    // The evaluation ends on the main thread once it is cancelled.
    evaluation.Token.Register(() => queuedTasks.QueueRuntimeEventToMainThread("evaluation ends", evaluation.Dispose));
    var detached = false;
    queuedTasks.QueueUserRequestToMainThread("detach", () =>
    {
      controller.CancelAllOperations(CancellationPolicy.OnProcessDetach);
      detached = evaluation.IsCompleted;
    });

    Assert.True(queuedTasks.Pump(() => detached, TimeSpan.FromSeconds(10)));
  }
}
