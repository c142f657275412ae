using JetBrains.Collections.Viewable;

namespace DPA.Core.DataCollector.EventPipe
{
  /// <summary>
  /// The collector's host as the IDE shows it in the EventPipe mode: there is no host process to
  /// start, the collector runs in the IDE's, so the host always runs.
  /// </summary>
  public class EventPipePresentationCollectorHost : IPresentationCollectorHost
  {
    public IReadonlyProperty<bool> HostIsRunning { get; } = new ViewableProperty<bool>(true);

    public void RunEtwHost()
    {
    }

    public void ScheduleStatusUpdates()
    {
    }
  }
}
