/*
 * Declares how to start the ETW host and track whether it runs.
 */
namespace DPA.Core.DataCollector.Etw
{
  public interface IEtwCollectorStatus
  {
    void RunEtwHost();
    JetBrains.Common.Util.DataPipes.IDataProvider<bool> HostIsRunning { get; }
    void UpdateIsRunning();
    void ScheduleStatusUpdates();
  }
}
