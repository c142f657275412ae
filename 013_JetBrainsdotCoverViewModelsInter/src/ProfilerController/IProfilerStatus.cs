/*
 * Exposes the observable process name, details and a session-finished flag for a profiler session.
 */
namespace JetBrains.dotCover.ViewModels.Interface.ProfilerController
{
  public interface IProfilerStatus
  {
    ObservableValue<string> ProcessName { get; }

    ObservableValue<string> ProcessDetails { get; }

    ObservableValue<bool> SessionFinished { get; }
  }
}
