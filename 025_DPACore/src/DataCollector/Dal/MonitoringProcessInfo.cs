/*
 * Pairs a monitored process's start information with the lifetime that bounds its monitoring.
 */
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.Dal
{
  using Processing.Impl.ProcessTree;

  public class MonitoringProcessInfo
  {
    public Lifetime Lifetime;
    public ProcessStartInfo ProcessStartInfo;

    public int ProcessId => ProcessStartInfo.ProcessId;
    public MonitoringProcessInfo(Lifetime lifetime, ProcessStartInfo processStartInfo)
    {
      ProcessStartInfo = processStartInfo;
      Lifetime = lifetime;
    }

    /// <summary>
    /// Renders as the process id followed by the image name in parentheses, for logs and debugging.
    /// </summary>
    public override string ToString() => $"{ProcessId}({ProcessStartInfo.ImageName})";
  }
}
