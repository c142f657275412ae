/*
 * Queues user requests and runtime events to a main thread, pumps queued work under a caller
 * condition with an optional timeout and task-type filter, and checks or asserts that the caller
 * is on the main thread.
 */
using System;

namespace Threading
{
  public interface IQueuedTasks
  {
    void QueueUserRequestToMainThread(string description, Action action);

    void QueueRuntimeEventToMainThread(string description, Action action);

    /// <summary>
    /// The type parameter defaults to All, so both kinds of queued task are pumped.
    /// </summary>
    bool Pump(Func<bool> condition, TimeSpan timeout, QueuedDebuggerTaskType type = QueuedDebuggerTaskType.All);

    bool Pump(Func<bool> condition);

    bool MakeRunTimeQueueEmpty();

    void AssertMainThread();

    bool IsMainThread();

    void InvokeOrQueue(string description, Action action, QueuedDebuggerTaskType type);

    /// <summary>Wakes the main thread so a pump checks its stop condition again.</summary>
    void ForcePumperThreadCheckCondition();
  }
}
