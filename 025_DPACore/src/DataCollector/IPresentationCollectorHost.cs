/*
 * Read-only host running state, plus starting the ETW host and scheduling status updates.
 */
using JetBrains.Collections.Viewable;

namespace DPA.Core.DataCollector;

public interface IPresentationCollectorHost
{
  IReadonlyProperty<bool> HostIsRunning { get; }

  void RunEtwHost();

  void ScheduleStatusUpdates();
}
