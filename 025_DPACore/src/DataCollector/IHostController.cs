using JetBrains.Annotations;
using JetBrains.Collections.Viewable;

namespace DPA.Core.DataCollector;

/// <summary>
/// Interface for managing ETW host lifecycle within a profiler scope
/// </summary>
public interface IHostController
{
  /// <summary>
  /// Gets whether the ETW host is currently running
  /// </summary>
  [NotNull]
  IViewableProperty<bool> IsHostRunning { get; }

  /// <summary>
  /// Starts the ETW host process.
  /// </summary>
  void RunEtwHost();

  /// <summary>
  /// Refreshes IsHostRunning from the actual host state.
  /// </summary>
  void UpdateIsRunning();

  /// <summary>
  /// Arranges periodic refreshes of the running status.
  /// </summary>
  void ScheduleStatusUpdates();
}
