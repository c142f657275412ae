// Stand-in for the vendor platform's ActivityTracking: the sessions of the usage statistics. The
// statistics are collected and sent to the vendor's server by the platform, which is not here: this
// stand-in keeps the session's state and sends nothing, so no result is ever ready.
using JetBrains.Application;
using JetBrains.Collections.Viewable;

namespace JetBrains.UsageStatistics
{
  [ShellComponent]
  public class ActivityTracking
  {
    /// <summary>The statistics of a session that the IDE sends on; never fired here.</summary>
    public ISignal<FrontStatisticsResult> FrontStatisticsResultReady { get; } = new Signal<FrontStatisticsResult>();

    public bool IsSessionStarted { get; private set; } = true;

    public void RestartSession() => IsSessionStarted = true;

    public void StopSession() => IsSessionStarted = false;
  }
}
