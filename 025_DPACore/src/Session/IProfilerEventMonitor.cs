using JetBrains.Collections.Viewable;

namespace DPA.Core.Session;

/// <summary>
/// Reports whether the profiler asked to stop collecting events.
/// </summary>
public interface IProfilerEventMonitor
{
  /// <summary>
  /// Signal received from profiler to stop collecting events
  /// </summary>
  IReadonlyProperty<bool> IsDpaDisableRequested { get; }
}
