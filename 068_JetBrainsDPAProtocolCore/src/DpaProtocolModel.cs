using System;
using System.Collections.Generic;
using JetBrains.Rd.Tasks;
using DPA.Core.Model;
using DPA.Core.Model.Id;
using DPA.Core.Processing.Impl.ProcessTree;
using DPA.Core.Storage.Dal;
using DPA.Core.Storage.Dal.Issues;
using JetBrains.Application.Logging.Scenarios;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Util;
using Issue = DPA.Core.Model.Issue;

namespace JetBrains.DPA.Protocol.Core
{
  /// <summary>
  /// The root of the protocol between the IDE and the analysis backend: the solution the IDE
  /// opened, the logging the IDE asks for, and what the backend reports back.
  /// </summary>
  public interface IDpaProtocolRoot
  {
    RdProperty<DpaProtocolSolution> DpaSolution { get; }
    RdProperty<string[]> EnabledLogCategories { get; }
    RdList<FileSystemPath> LogFiles { get; }
    RdList<FilesByMask> LogFilesByMask { get; }
    RdSignal<string> BackendException { get; }
    RdProperty<MonitoringProtocolStatistics> MonitoringStatistics { get; }
    RdProperty<DpaProtocolStatistics> DpaStatistics { get; }
    RdSignal<DotTraceParameters> OpenDotTrace { get; }
    RdProperty<bool> CanOpenDotTrace { get; }
    RdCall<Unit, List<IssueAgentOption>> ListAI { get; }
    RdSignal<string> CallAI { get; }
    RdSignal<string> RequestSnapshotAnalysis { get; }
    RdSignal<string> CancelSnapshotAnalysis { get; }
    RdSignal<Unit> RunEtwService { get; }
    RdProperty<bool> EtwHostIsRunning { get; }
  }

  [RdExt]
  public class DpaProtocolRoot : RdExtReflectionBindableBase, IDpaProtocolRoot
  {
    public RdProperty<DpaProtocolSolution> DpaSolution { get; }
    public RdProperty<string[]> EnabledLogCategories { get; }
    public RdList<FileSystemPath> LogFiles { get; }
    public RdList<FilesByMask> LogFilesByMask { get; }
    public RdSignal<string> BackendException { get; }
    public RdProperty<MonitoringProtocolStatistics> MonitoringStatistics { get; }
    public RdProperty<DpaProtocolStatistics> DpaStatistics { get; }
    public RdSignal<DotTraceParameters> OpenDotTrace { get; }
    public RdProperty<bool> CanOpenDotTrace { get; }
    public RdCall<Unit, List<IssueAgentOption>> ListAI { get; }
    public RdSignal<string> CallAI { get; }
    public RdSignal<string> RequestSnapshotAnalysis { get; }
    public RdSignal<string> CancelSnapshotAnalysis { get; }
    public RdSignal<Unit> RunEtwService { get; }
    public RdProperty<bool> EtwHostIsRunning { get; }
  }

  /// <summary>The usage statistics of the analysis' sessions that the backend reports to the IDE.</summary>
  [RdModel]
  public class DpaProtocolStatistics : RdReflectionBindableBase
  {
  }

  /// <summary>The analysis of one build configuration, as the IDE shows it: its issues by kind, its sessions and its state.</summary>
  [RdModel]
  public class DpaProtocolProcessingScope : RdReflectionBindableBase
  {
    public RdMap<IssueId, IssueInfo<AllocationDalIssuePayload, AllocationDalOccurrencePayload>> ActualClosureAllocationIssues { get; }
    public RdMap<IssueId, IssueInfo<AllocationDalIssuePayload, AllocationDalOccurrencePayload>> ActualLohAllocationIssues { get; }
    public RdMap<IssueId, IssueInfo<AllocationDalIssuePayload, AllocationDalOccurrencePayload>> ActualTopSohAllocationIssues { get; }
    public RdMap<IssueId, IssueInfo<SqlCommandTextDalIssuePayload, TotalCountDalOccurrencePayload>> ActualSqlCommandCountIssues { get; }
    public RdMap<IssueId, IssueInfo<SqlCommandTextDalIssuePayload, SqlRecordCountDalOccurrencePayload>> ActualSqlRecordCountIssues { get; }
    public RdMap<IssueId, IssueInfo<SqlConnectionStringDalIssuePayload, TotalCountDalOccurrencePayload>> ActualSqlConnectionCountIssues { get; }
    public RdMap<IssueId, IssueInfo<SqlCommandTextDalIssuePayload, DurationDalOccurrencePayload>> ActualSqlCommandDurationIssues { get; }
    public RdMap<IssueId, IssueInfo<AspDalIssuePayload, DurationDalOccurrencePayload>> ActualAspControllerActionDurationIssues { get; }
    public RdMap<IssueId, IssueInfo<AspDalIssuePayload, DurationDalOccurrencePayload>> ActualAspHandlerDurationIssues { get; }
    public RdMap<IssueId, IssueInfo<AspDalIssuePayload, DurationDalOccurrencePayload>> ActualAspViewComponentDurationIssues { get; }
    public RdMap<SessionId, DalSessionInfo> SessionInfos { get; }
    public RdProperty<ProcessingState> ProcessingState { get; }

    /// <summary>The IDE asks to hide an issue until it occurs again.</summary>
    public RdSignal<IssueId> OutdateIssue { get; }

    /// <summary>Hands the IDE's outdate requests to the functor while the lifetime lasts.</summary>
    public void SetReadyOutdateIssuesFunctor(Lifetime lifetime, Action<IssueId> outdate) => OutdateIssue.Advise(lifetime, outdate);
  }

  /// <summary>An issue as the IDE shows it: its stack trace by id, what it records, its last and its largest occurrence.</summary>
  public sealed record IssueInfo<TIssuePayload, TOccurrencePayload>(
    IssueId IssueId,
    StackTraceId StackTraceId,
    TIssuePayload Payload,
    OccurrenceInfo<TOccurrencePayload> LastOccurrence,
    OccurrenceInfo<TOccurrencePayload> MaxOccurrence);

  /// <summary>An occurrence as the IDE shows it: its session by id, its amount and what it records.</summary>
  public sealed record OccurrenceInfo<TPayload>(SessionId SessionId, long TotalAmount, TPayload Payload);

  /// <summary>Puts a kind of issue into its map of the processing scope, and takes it out.</summary>
  public interface IIssueProtocolPersistence
  {
    void AddIssue(Issue issue);
    void RemoveIssue(IssueId issueId);
  }

  /// <summary>How the monitoring starts: not at all, for debugged processes only, for every process, or when the user starts it.</summary>
  public enum ProtocolMonitoringStartMode
  {
    Stop,
    OnlyFromDebugger,
    RunAndKeepMonitoring,
    Manual
  }

  /// <summary>What a snapshot opened in the profiler is filtered by.</summary>
  [Flags]
  public enum DotTraceFilterFlags
  {
    None = 0,
    SqlFilter = 1,
    UiFreezeFilter = 2,
    RunningFilter = 4
  }

  /// <summary>A process started by the other IDE's debugger, with its build configuration.</summary>
  public sealed record VsSessionStart(BuildConfigurationInfo ConfigurationInfo, ProcessStartInfo ProcessStartInfo, bool UnderDebug);

  /// <summary>A process started by the IDE, with its build configuration.</summary>
  public sealed record MelbetraSessionStart(BuildConfigurationInfo ConfigurationInfo, ProcessStartInfo ProcessStartInfo);
}
