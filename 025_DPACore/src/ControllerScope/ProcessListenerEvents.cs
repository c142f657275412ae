using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace DPA.Core.ControllerScope;

/// <summary>
/// Each signal reaches only the subscribers present when it fires. A late subscriber misses earlier
/// events.
/// </summary>
public class ProcessListenerEvents : IProcessListenerEvents
{
  // The process has been launched, and the id has become known.
  public ISignal<(int myProcessId, int? myParentProcessId)> StartNotified { get; } =
    new Signal<(int myProcessId, int? myParentProcessId)>();

  // The process has terminated.
  public ISignal<int> ProcessTerminated { get; } = new Signal<int>();

  // The process is about to terminate.
  public ISignal<bool> ProcessWillTerminate { get; } = new Signal<bool>();

  // The process has not been launched
  public ISignal<Unit> ProcessNotStarted { get; } = new Signal<Unit>();
}
