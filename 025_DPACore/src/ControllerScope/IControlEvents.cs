using DPA.Core.DataCollector;
using DPA.Core.DataCollector.Dal;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;

namespace DPA.Core.ControllerScope
{
  /// <summary>A session's control events: when it started, why it stopped and what the collector logged.</summary>
  public interface IControlEvents
  {
    IReadonlyProperty<SessionStarted> SessionStarted { get; }
    IReadonlyProperty<CollectorSessionStopReason> StopReason { get; }
    ListEvents<LogReport> LogReports { get; }
  }
}
