/*
 * Wraps a synchronous collector controller so each operation runs on the thread pool through
 * Task.Run and returns a task. The constructor ties the two state flags to the given lifetime: on
 * termination IsStopped becomes true and IsAvailable false. For each CLR session,
 * process-termination notifications are relayed into a fresh property that the wrapped controller
 * receives.
 */
using System.Threading.Tasks;
using DPA.Core.Assembler;
using DPA.Core.Processing;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using Microsoft.Win32.SafeHandles;

namespace DPA.Core.DataCollector
{
  /// <summary>
  /// A collector controller driven asynchronously: each call runs the controller's own on a worker
  /// thread. The controller is available while it was made, and stops with its lifetime.
  /// </summary>
  public class AsyncCollectorController : IAsyncCollectorController
  {
    private readonly ICollectorController myController;
    /// <summary>
    /// Only ever turned to true, by the lifetime's termination, and exposed read-only as IsStopped.
    /// </summary>
    private readonly ViewableProperty<bool> myIsStopped = new ViewableProperty<bool>(false);

    public AsyncCollectorController(Lifetime lifetime, ICollectorController controller)
    {
      myController = controller;
      // Starts true, so the controller counts as available from its creation until its lifetime
      // ends.
      IsAvailable = new Property<bool>(nameof(IsAvailable), true);
      lifetime.OnTermination(() =>
      {
        myIsStopped.Value = true;
        IsAvailable.Value = false;
      });
    }

    public Task CreateProcessSessionAsync(Lifetime lifetime, SafeFileHandle streamingFileHandle, IReadonlyProperty<CollectorSessionStopReason> stopReason) =>
      Task.Run(() => myController.CreateProcessSession(lifetime, streamingFileHandle));

    public Task CreateClrSessionAsync(Lifetime lifetime, IReadonlyProperty<bool> processTerminating, IReadonlyProperty<CollectorSessionStopReason> stopReason,
      CollectorParameters collectorParameters, int targetPid, InterProcessHandle streamingFileHandle, uint? debuggerWorkerPid, bool limitSnapshotSize) =>
      Task.Run(() => myController.CreateClrSession(lifetime, Terminating(lifetime, processTerminating), collectorParameters.Flags, targetPid, streamingFileHandle));

    public Task CreateClrSessionAsync(Lifetime lifetime, IReadonlyProperty<bool> processTerminating, IReadonlyProperty<CollectorSessionStopReason> stopReason,
      CollectorParameters collectorParameters, int targetPid, int handleOwnerPid, int handle, uint? debuggerWorkerPid, bool limitSnapshotSize) =>
      Task.Run(() => myController.CreateClrSession(lifetime, Terminating(lifetime, processTerminating), collectorParameters.Flags, targetPid, handleOwnerPid, handle));

    public Task AbortCollectingAsync(int errorCode, int targetPid, int handleOwnerPid, int handle, CollectFlags flags) =>
      Task.Run(() => myController.WriteCancelHeader(errorCode, targetPid, handleOwnerPid, handle, flags));

    public CollectorControllerMode Mode => myController.Mode;

    public IProperty<bool> IsAvailable { get; }

    public IReadonlyProperty<bool> IsStopped => myIsStopped;

    private static IProperty<bool> Terminating(Lifetime lifetime, IReadonlyProperty<bool> processTerminating)
    {
      // A new property per session, advised for that session's lifetime, so the relay stops with
      // the session. With a null source it stays false.
      var property = new Property<bool>(nameof(processTerminating), false);
      processTerminating?.Advise(lifetime, value => property.Value = value);
      return property;
    }
  }
}
