using System.Collections.Generic;
using JetBrains.Core;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// The IDE's model of the runtime analysis of its solution: whether the analysis and the
  /// monitoring are on, which collector the IDE runs, the state the IDE shows (highlightings, status
  /// bar, tool window) and the notifications and requests that go between the IDE and its backend.
  /// </summary>
  [RdModel]
  public class DpaModel : RdReflectionBindableBase
  {
    /// <summary>How far the IDE integrates the analysis: the analysis needs 10, the monitoring 5.</summary>
    public RdProperty<int> IntegrationLevel { get; }
    public RdProperty<bool> Enabled { get; }
    public RdSignal<bool> SetEnabled { get; }
    public RdProperty<MonitoringStartMode> MonitoringStartMode { get; }
    public RdProperty<DpaCollectorMode> CollectorMode { get; }
    public RdProperty<DpaStatisticsModel> Statistics { get; }
    public RdProperty<DpaMonitoringStatisticsModel> MonitoringStatistics { get; }
    public RdProperty<bool> IsHighlightingsReady { get; }
    public RdProperty<bool> HighlightigsEnabled { get; }
    public RdSignal<ToolWindowTab> ActivateToolWindow { get; }
    public RdProperty<bool> IsToolWindowVisible { get; }
    /// <summary>The contents of the tool window's tabs: the memory allocation, database and web issues, and the thresholds.</summary>
    public RdProperty<JetBrains.Rider.Model.UIAutomation.BeControl> MemoryTab { get; }
    public RdProperty<JetBrains.Rider.Model.UIAutomation.BeControl> SqlTab { get; }
    public RdProperty<JetBrains.Rider.Model.UIAutomation.BeControl> AspTab { get; }
    public RdProperty<JetBrains.Rider.Model.UIAutomation.BeControl> ThresholdsTab { get; }
    public RdProperty<StatusBarInfo> StatusBarInfo { get; }
    public RdSignal<StacktraceRequest> ShowStacktrace { get; }
    public RdSignal<string> NavigateTo { get; }
    public RdSignal<Unit> RunEtwService { get; }
    public RdSignal<Unit> InstallEtwService { get; }
    public RdSignal<Unit> EtwServiceInstalled { get; }
    public RdSignal<Unit> ShowEtwHelp { get; }
    public RdProperty<bool> EtwHostIsRunning { get; }
    public RdSignal<Unit> ShowNoEtwHostNotification { get; }
    public RdSignal<Unit> ShowInsufficientResourceEtwNotification { get; }
    public RdSignal<IssueNotificationData> ShowIssuesNotification { get; }
    public RdSignal<MessageBoxData> ShowMessageBox { get; }
    public RdCall<int, RuntimeRdType> DetectRuntimeType { get; }
  }

  public static class DpaModelEx
  {
    public static DpaModel GetDpaModel(this Solution parent) => parent.GetOrCreateExtension("dpaModel", () => new DpaModel());
  }

  /// <summary>Which collector reads the events of the analysed processes: the system's event tracing (Windows) or the runtime's event pipe.</summary>
  public enum DpaCollectorMode
  {
    Etw,
    EventPipe
  }

  /// <summary>The usage events the IDE reports of the analysis.</summary>
  [RdModel]
  public class DpaStatisticsModel : RdReflectionBindableBase
  {
    public RdSignal<DpaCancelledArgs> ReportDpaCancelled { get; }
    public RdSignal<Unit> IssuesNotificationShown { get; }
    public RdSignal<Unit> IssuesFromNotificationOpened { get; }
    public RdSignal<Unit> HelpFromNotificationOpened { get; }
  }

  public sealed record DpaCancelledArgs(RunType RunType, DpaCancelReason Reason);

  public enum RunType
  {
    ApplicationWideIdleProfiling,
    ApplicationWideWorkspaceProfiling
  }

  public enum DpaCancelReason
  {
    Userrequest,
    Other
  }

  /// <summary>The usage events the IDE reports of the monitoring's issue details.</summary>
  [RdModel]
  public class DpaMonitoringStatisticsModel : RdReflectionBindableBase
  {
    public RdSignal<MonitoringIssueActionArgs> OnActionDetailsNavigateTo { get; }
    public RdSignal<MonitoringIssueActionArgs> OnActionDetailsHelp { get; }
    public RdSignal<MonitoringIssueActionArgs> OnActionCallstackNavigateTo { get; }
  }

  public sealed record MonitoringIssueActionArgs(int MonitoringStatisticsId, int MonitoringIssueKind);

  /// <summary>The tabs of the analysis' tool window.</summary>
  public enum ToolWindowTab
  {
    Memory,
    Sql,
    Asp,
    Thresholds
  }

  /// <summary>What the IDE's status bar shows of the analysis.</summary>
  public sealed record StatusBarInfo(List<IconModel> Icons, string Tooltip, int IssuesCount, int AllocationIssuesCount, int SqlIssuesCount,
    int AspIssuesCount, StatusBarState StatusBarState);

  public enum StatusBarState
  {
    Initializing,
    Processing,
    Ready
  }

  public sealed record StacktraceRequest(string Title, string Stacktrace);

  public sealed record MessageBoxData(string Title, string Message);

  /// <summary>The kinds of issues the analysis found, for the IDE's notification.</summary>
  public sealed record IssueNotificationData(bool HasAllocationIssues, bool HasSqlIssues, bool HasAspIssues);

  public enum RuntimeRdType
  {
    Unknown,
    CoreClr,
    Mono,
    JVM,
    PYTHON
  }
}
