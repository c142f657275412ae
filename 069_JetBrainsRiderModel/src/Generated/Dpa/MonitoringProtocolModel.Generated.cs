using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;

namespace JetBrains.Rider.Model
{
  /// <summary>The monitoring as the IDE shows it: its sessions by id, which one is active, and its options.</summary>
  [RdModel]
  public class MonitoringProtocolModel : RdReflectionBindableBase
  {
    public RdMap<long, ProtocolSession> Sessions { get; }
    public RdSignal<long> DiscardSession { get; }
    public RdSignal<long> SessionFinished { get; }
    public RdSignal<long> ActivateSession { get; }
    public RdProperty<long?> ActiveSessionId { get; }
    public RdProperty<bool> ToolwindowAutoOpen { get; }
    public RdProperty<bool> ShowTotalMemory { get; }
    /// <summary>The managed call stacks of a session's process, as text, by the session's id.</summary>
    public JetBrains.Rd.Tasks.RdCall<long, string> CollectStackTraces { get; }
  }

  /// <summary>
  /// One monitored process: its session id and whether it runs under the debugger (both fixed),
  /// its process id, its snapshot file, and whether it has finished.
  /// </summary>
  [RdModel]
  public class ProtocolSession : RdReflectionBindableBase
  {
    public ProtocolSession()
    {
    }

    public ProtocolSession(long mediatorSessionId, bool underDebug)
    {
      MediatorSessionId = mediatorSessionId;
      UnderDebug = underDebug;
    }

    public long MediatorSessionId { get; private set; }
    public bool UnderDebug { get; private set; }
    public RdProperty<int?> Pid { get; }
    public RdProperty<string> SnapshotPath { get; }
    public RdProperty<bool> IsFinished { get; }
  }

  /// <summary>
  /// When the monitoring starts: never, under the debugger, always, or when the user starts it. The
  /// IDE's settings and options name the first three otherwise: those names stand for the same values.
  /// </summary>
  public enum MonitoringStartMode
  {
    Off,
    OnlyFromDebugger,
    RunAndKeepMonitoring,
    Manual,
    OFF = Off,
    AlwaysOff = Off,
    DuringDebugging = OnlyFromDebugger,
    AlwaysOn = RunAndKeepMonitoring
  }
}
