using System.Threading.Tasks;
using DPA.Core.DataCollector;
using DPA.Core.Model;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.ControllerScope;

/// <summary>
/// Mediator interface for handling process lifecycle events between Rider and profiling infrastructure.
/// </summary>
public interface IRiderMediator
{
  /// <summary>
  /// Handles the event when a new process is starting for profiling.
  /// </summary>
  /// <param name="buildConfigurationInfo">Build configuration information for the profiled process</param>
  /// <param name="debug">Whether the process is being debugged</param>
  /// <param name="withDebuggerChildAttach">Whether to attach debugger to child processes</param>
  /// <param name="exePath">Path to the executable being started</param>
  /// <param name="vars">Starting environment variables</param>
  /// <param name="processListenerEvents">Events for monitoring process lifecycle</param>
  /// <param name="pid">Process ID if known, null otherwise</param>
  /// <returns>Task that returns the process result indicating success or failure of process startup</returns>
  Task<ProcessResult> OnProcessStarting(
    BuildConfigurationInfo buildConfigurationInfo,
    bool debug,
    bool withDebuggerChildAttach,
    string exePath,
    StartingEnvironmentVars vars,
    IProcessListenerEvents processListenerEvents, int? pid);

  /// <summary>
  /// Handles the event when attaching to an existing process for profiling.
  /// </summary>
  /// <param name="buildConfigurationInfo">Build configuration information for the target process</param>
  /// <param name="debug">Whether debugging is enabled for the attached process</param>
  /// <param name="isAutoAttach">Whether this is an automatic attachment</param>
  /// <param name="pid">Process ID of the target process to attach to</param>
  /// <param name="exePath">Path to the executable being attached to, may be null</param>
  /// <param name="native">Whether this is a native process</param>
  /// <param name="processListenerEvents">Events for monitoring process lifecycle</param>
  /// <returns>Task that returns the process result indicating success or failure of process attachment</returns>
  Task<ProcessResult> OnProcessAttach(
    BuildConfigurationInfo buildConfigurationInfo,
    bool debug,
    bool isAutoAttach,
    int pid,
    [CanBeNull] string exePath,
    bool monitoringOnly,
    bool native,
    IProcessListenerEvents processListenerEvents);
}
