using JetBrains.Collections.Viewable;
using JetBrains.Core;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.ControllerScope;

/// <summary>
/// Interface for listening to process lifecycle events during profiled process execution.
/// </summary>
public interface IProcessListener
{
  /// <summary>
  /// Called when the process has started and is ready for profiling.
  /// </summary>
  /// <param name="processId">The process identifier of the started process</param>
  void StartNotified(int processId);

  /// <summary>
  /// Called when the process has terminated.
  /// </summary>
  /// <param name="exitCode">The exit code of the terminated process</param>
  void ProcessTerminated(int exitCode);

  /// <summary>
  /// Called before the process terminates, allowing for cleanup operations.
  /// </summary>
  /// <param name="willBeDestroyed">Indicates whether the process will be forcefully destroyed</param>
  void ProcessWillTerminate(bool willBeDestroyed);

  /// <summary>
  /// Called when the process failed to start or was not started.
  /// </summary>
  void ProcessNotStarted();
}

/// <summary>
/// Provides access to process lifecycle event signals for profiling scenarios.
/// </summary>
public interface IProcessListenerEvents
{
  /// <summary>
  /// Signal fired when the process has started, providing the process ID.
  /// </summary>
  ISignal<(int myProcessId, int? myParentProcessId)> StartNotified { get; }

  /// <summary>
  /// Signal fired when the process has terminated, providing the exit code.
  /// </summary>
  ISignal<int> ProcessTerminated { get; }

  /// <summary>
  /// Signal fired before the process terminates, indicating whether it will be destroyed.
  /// </summary>
  ISignal<bool> ProcessWillTerminate { get; }

  /// <summary>
  /// Signal fired when the process failed to start.
  /// </summary>
  ISignal<Unit> ProcessNotStarted { get; }
}
