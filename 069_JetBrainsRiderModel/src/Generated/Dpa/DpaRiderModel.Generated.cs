using JetBrains.Core;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// The IDE's model of the runtime-analysis backend: whether its analysis and its monitoring are
  /// ready, the monitoring's own model, and the licence the IDE holds for it.
  /// </summary>
  [RdExt]
  public class DpaRiderModel : RdExtReflectionBindableBase
  {
    public RdProperty<bool> DpaReady { get; }
    public RdProperty<MonitoringProtocolModel> Monitoring { get; }
    public RdProperty<bool> MonitoringReady { get; }
    public RdProperty<bool?> IsLicensed { get; }
    public RdSignal<Unit> CheckLicense { get; }
    public RdSignal<Unit> StartTrialLicense { get; }
    /// <summary>The IDE starts a process: what the analysis and the monitoring want collected of it.</summary>
    public JetBrains.Rd.Tasks.RdCall<RiderProcessStart, RiderProcessResult> ProcessStarting { get; }
    /// <summary>The IDE attaches to a running process: what the analysis and the monitoring want collected of it.</summary>
    public JetBrains.Rd.Tasks.RdCall<RiderProcessAttach, RiderProcessResult> ProcessAttach { get; }
    /// <summary>What happens to the processes the IDE started or attached to, by their session's id.</summary>
    public RdSignal<RiderProcessEvent> ProcessEvent { get; }
  }

  public static class DpaRiderModelEx
  {
    /// <summary>The IDE's flow of the processes it starts under the analysis, as an extension of the solution's model.</summary>
    public static DpaRiderModel GetDpaRiderProcessControlFlow(this Solution parent) =>
      parent.GetOrCreateExtension("dpaRiderProcessControlFlow", () => ReflectionSerializersFacade.InitMembers(new DpaRiderModel()));
  }

  /// <summary>A process the IDE starts: its build configuration, whether it is debugged, its executable and its id when known.</summary>
  public sealed record RiderProcessStart(string ConfigurationId, string ConfigurationName, bool Debug, bool WithDebuggerChildAttach,
    string ExePath, int? Pid, string DpaMode, string DpaAgentEnable, string ClrEnableProfiling, string EnableProfiling);

  /// <summary>A running process the IDE attaches to.</summary>
  public sealed record RiderProcessAttach(string ConfigurationId, string ConfigurationName, bool Debug, bool IsAutoAttach, int Pid,
    string ExePath, bool MonitoringOnly, bool Native);

  /// <summary>
  /// The session of a process: its id, whether it is left unprofiled, what the collector collects of
  /// it, and the streaming file the collector writes into (a handle of the process that owns it).
  /// </summary>
  public sealed record RiderProcessResult(long SessionId, bool IgnoreProfiling, long CollectFlags, int RefreshInterval,
    int StreamingFileHandle, int StreamingFileOwnerPid);

  /// <summary>An event of a process of a session: it started (the value is its id), did not start, will end (the value is 1 when it is killed) or ended (the value is its exit code).</summary>
  public sealed record RiderProcessEvent(long SessionId, RiderProcessEventKind Kind, int Value);

  public enum RiderProcessEventKind
  {
    Started,
    NotStarted,
    WillTerminate,
    Terminated
  }
}
