#pragma warning disable 1591

namespace JetBrains.DPA.Protocol.Core {
  using System;
  using System.Collections.Generic;
  using global::DPA.Core.Model;
  #if !RIDER_MODEL
  using JetBrains.Annotations;
  #endif
  using global::DPA.Core.DataCollector;
  using global::DPA.Core.Model.Id;
  using global::DPA.Core.Processing.Impl;
  using global::DPA.Core.Processing.Impl.ProcessTree;
  using global::DPA.Core.Storage.Dal;
  using global::DPA.Core.Storage.Dal.Issues;
  using global::DPA.Monitoring.Counters;
  using global::DPA.Monitoring.Services;
  using JetBrains.Collections;
  using JetBrains.Collections.Viewable;
  using JetBrains.Common.Util;
  using JetBrains.Common.Util.Metadata;
  using JetBrains.Common.Util.Transforms;
  using JetBrains.Lifetimes;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Impl;
  using JetBrains.Rd.Reflection;
  using JetBrains.Rd.Tasks;
  using JetBrains.Serialization;
  using JetBrains.Util;
  using JetBrains.Core;
  
  
  [RdModel]
  public class DpaProtocolSolution : JetBrains.Rd.Reflection.RdReflectionBindableBase {
    public RdProperty<global::DPA.Core.DataCollector.CollectorControllerMode> CollectorControllerMode { get; }
    public RdProperty<bool> LimitSnapshotSize { get; }
    public RdProperty<bool> HostIsRunning { get; }
    public RdSignal<global::JetBrains.Core.Unit> HostDetached { get; }
    public RdSignal<global::DPA.Core.DataCollector.CollectorSessionStopReason> SessionAbortedNotification { get; }
    public RdProperty<bool> DpaEnabled { get; }
    public RdProperty<JetBrains.Util.FileSystemPath> DatabasePath { get; }
    public RdProperty<string[]> EnabledTraceCategories { get; }
    public RdProperty<global::DPA.Core.Model.BuildConfigurationInfo?> Configuration { get; }
    public RdMap<global::DPA.Core.Model.BuildConfigurationInfo, DpaProtocolProcessingScope> ProcessingScopes { get; }
    public RdMap<global::DPA.Core.Model.Id.StringId, string> Strings { get; }
    public RdMap<global::DPA.Core.Model.Id.StackTraceId, global::DPA.Core.Storage.Dal.DalStackTrace> StackTraces { get; }
    public RdMap<global::DPA.Core.Model.Id.StackFrameId, global::DPA.Core.Storage.Dal.DalStackFrame> StackFrames { get; }
    public RdMap<global::DPA.Core.Model.Id.MethodId, global::DPA.Core.Storage.Dal.DalMethod> Methods { get; }
    public RdMap<global::DPA.Core.Model.Id.MethodNamePartsId, global::DPA.Core.Storage.Dal.DalMethodNameParts> MethodNameParts { get; }
    public RdMap<global::DPA.Core.Model.Id.ModuleId, global::DPA.Core.Storage.Dal.DalModule> Modules { get; }
    public RdMap<global::DPA.Core.Model.Id.SequencePointId, global::DPA.Core.Storage.Dal.DalSequencePoint> SequencePoints { get; }
    public RdMap<global::DPA.Core.Model.Id.DocumentId, global::DPA.Core.Storage.Dal.DalDocument> Documents { get; }
    public RdProperty<IssueThreshold[]> Thresholds { get; }
    
    public RdProperty<bool> EnableAllocationsUnderDebugging { get; }
    public RdProperty<bool> IsOnAutoDisableAspInspections { get; }
    public RdSignal<bool> IsAutoDisabledAspControllerActionDuration { get; }
    public RdSignal<bool> IsAutoDisabledAspHandlerDuration { get; }
    public RdSignal<bool> IsAutoDisabledAspViewComponentDuration { get; }
    public RdProperty<int> AutoDisableAspInspectionsEventsPerFrameCount { get; }
    public RdProperty<global::System.TimeSpan> AutoDisableAspInspectionsFrameSize { get; }
    public RdProperty<IssueEnable[]> EnabledInspections { get; }
    public RdProperty<global::System.TimeSpan?> AspIssuesOutdateTimeout { get; }
    public RdProperty<global::DPA.Core.Processing.Impl.FilterState> FilterState { get; }
    public RdList<global::DPA.Core.Model.Id.StringId> LaunchedProcesses { get; }
    public RdCall<VsSessionStart, global::JetBrains.Core.Unit> StartVsSession { get; }
    public RdCall<MelbetraSessionStart, global::JetBrains.Core.Unit> StartMelbeTraSession { get; }
    public RdCall<global::DPA.Core.Processing.Impl.ProcessTree.ProcessExitInfo, global::JetBrains.Core.Unit> StopMelbeTraSession { get; }
    public RdProperty<JetBrains.Util.FileSystemPath> MonitoringDatabasePath { get; }
    public RdProperty<global::DPA.Monitoring.Counters.CounterProtocolSessionSettings> CounterProtocolSessionSettings { get; }
    public RdProperty<ProtocolMonitoringStartMode> StartMode { get; }
    public RdProperty<bool> ToolwindowAutoOpen { get; }
    public RdProperty<bool> ShowTotalMemory { get; }
    public RdProperty<int> RefreshInterval { get; }
    public RdProperty<global::DPA.Core.DataCollector.MetricsProviderInfo> MetricsProviderInfo { get; }
    public RdProperty<global::DPA.Core.DataCollector.CountersProviderInfo[]> EventCountersProviders { get; }
    public RdProperty<bool> ShowSqlDisabledMessage { get; }
    public RdProperty<bool> DoNotAskMuteReason { get; }
    public RdProperty<bool> IsEnabledKernelProvider { get; }
    public RdProperty<bool> IsEnabledPerformanceHotspotInspection { get; }
    public RdProperty<global::System.TimeSpan> PerformanceHotspotInspectionThreshold { get; }
    public RdProperty<int> PerformanceHotspotIssuesCount { get; }
    public RdProperty<bool> IsEnabledUiFreezeInspection { get; }
    public RdProperty<global::System.TimeSpan> UiFreezeInspectionThreshold { get; }
    public RdProperty<int> UiFreezeIssuesCount { get; }
    public RdProperty<bool> IsEnabledGcPressureInspection { get; }
    public RdProperty<global::System.TimeSpan> GcPressureTimeThreshold { get; }
    public RdProperty<double> GcPressureRatioThreshold { get; }
    public RdProperty<int> GcPressureIssuesCount { get; }
    public RdProperty<bool> IsEnabledSqlCommandDurationInspection { get; }
    public RdProperty<global::System.TimeSpan> SqlCommandDurationInspectionThreshold { get; }
    public RdProperty<bool> IsEnabledSqlCommandCountInspection { get; }
    public RdProperty<long> SqlCommandCountInspectionThreshold { get; }
    public RdProperty<bool> IsEnabledSqlRecordCountInspection { get; }
    public RdProperty<long> SqlRecordCountInspectionThreshold { get; }
    public RdProperty<bool> IsEnabledSqlConnectionCountInspection { get; }
    public RdProperty<long> SqlConnectionCountInspectionThreshold { get; }
    public RdProperty<bool> IsEnabledAspControllerActionDurationInspection { get; }
    public RdProperty<global::System.TimeSpan> AspControllerActionDurationInspectionThreshold { get; }
    public RdProperty<bool> IsEnabledAspHandlerDurationInspection { get; }
    public RdProperty<global::System.TimeSpan> AspHandlerDurationInspectionThreshold { get; }
    public RdProperty<bool> IsEnabledAspViewComponentDurationInspection { get; }
    public RdProperty<global::System.TimeSpan> AspViewComponentDurationInspectionThreshold { get; }
    public RdProperty<bool> AspInspectionsHidden { get; }
    public RdProperty<bool> PerformanceHotspotsHidden { get; }
    public RdProperty<bool> UiFreezeInspectionsHidden { get; }
    public RdProperty<bool> GcPressureHidden { get; }
    public RdProperty<bool> SqlInspectionsHidden { get; }
    public RdSignal<string> NavigateToMethod { get; }
    public RdCall<global::JetBrains.Core.Unit, string[]> GetMethodsWithDpaAttribute { get; }
    public RdCall<global::DPA.Monitoring.Services.MethodNamePartsStrings, global::DPA.Core.Processing.Impl.CodebaseFilterService.SuppressAttributeData[]> GetMethodDpaAttributes { get; }
    public RdProperty<global::DPA.Core.Processing.Impl.FilterState> MonitoringFilterState { get; }
    public RdSignal<global::DPA.Core.Processing.Impl.IssueFilter> AddExcludeFilter { get; }
    public RdCall<global::DPA.Monitoring.Services.SuppressIssueArgs, global::JetBrains.Core.Unit> SuppressIssue { get; }
    public RdCall<global::DPA.Monitoring.Services.MethodNamePartsStrings, string> GetSource { get; }
    
    public DpaProtocolSolution()
    {
    }
    
  }
}
namespace JetBrains.DPA.Protocol.Core {
  using System.Collections.Generic;
  
  [System.Serializable]
  public struct DotTraceParameters : System.IEquatable<DotTraceParameters> {
    private System.DateTime aa;
    private string ab;
    private string ac;
    private System.Nullable<JetBrains.Common.Util.Metadata.FunctionUIDm> ad;
    private System.Nullable<JetBrains.Common.Util.Transforms.ModelRange> ae;
    private DotTraceFilterFlags af;
    
    public DotTraceParameters(System.DateTime MaxRequiredTime, string Snapshot, string Name, System.Nullable<JetBrains.Common.Util.Metadata.FunctionUIDm> Function, System.Nullable<JetBrains.Common.Util.Transforms.ModelRange> Range, DotTraceFilterFlags Flags) {
      this.aa = MaxRequiredTime;
      this.ab = Snapshot;
      this.ac = Name;
      this.ad = Function;
      this.ae = Range;
      this.af = Flags;
    }
    
    public System.DateTime MaxRequiredTime { get {
      return this.aa;
    }
    set {
      this.aa = value;
    } }
    public string Snapshot { get {
      return this.ab;
    }
    set {
      this.ab = value;
    } }
    public string Name { get {
      return this.ac;
    }
    set {
      this.ac = value;
    } }
    public System.Nullable<JetBrains.Common.Util.Metadata.FunctionUIDm> Function { get {
      return this.ad;
    }
    set {
      this.ad = value;
    } }
    public System.Nullable<JetBrains.Common.Util.Transforms.ModelRange> Range { get {
      return this.ae;
    }
    set {
      this.ae = value;
    } }
    public DotTraceFilterFlags Flags { get {
      return this.af;
    }
    set {
      this.af = value;
    } }
    
    public override string ToString() {
      System.Text.StringBuilder printer = new System.Text.StringBuilder();
      printer.Append("DotTraceParameters");
      printer.Append(" { ");
      if (PrintMembers(printer)) { printer.Append(' '); }
      printer.Append('}');
      return printer.ToString();
    }
    /// <summary>
    /// <p>Append the parameters list to the specified builder.</p>
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder) {
      builder.Append("MaxRequiredTime = ");
      builder.Append(this.MaxRequiredTime.ToString());
      builder.Append(", Snapshot = ");
      builder.Append(this.Snapshot);
      builder.Append(", Name = ");
      builder.Append(this.Name);
      builder.Append(", Function = ");
      builder.Append(this.Function.ToString());
      builder.Append(", Range = ");
      builder.Append(this.Range.ToString());
      builder.Append(", Flags = ");
      builder.Append(this.Flags.ToString());
      return true;
    }
    
    public static bool operator !=(DotTraceParameters left, DotTraceParameters right) {
      return !left.Equals(right);
    }
    
    public static bool operator ==(DotTraceParameters left, DotTraceParameters right) {
      return left.Equals(right);
    }
    
    public override int GetHashCode() { unchecked {
      int hash = EqualityComparer<System.DateTime>.Default.GetHashCode(aa);
      hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ab);
      hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ac);
      hash = hash * -1521134295 + EqualityComparer<System.Nullable<JetBrains.Common.Util.Metadata.FunctionUIDm>>.Default.GetHashCode(ad);
      hash = hash * -1521134295 + EqualityComparer<System.Nullable<JetBrains.Common.Util.Transforms.ModelRange>>.Default.GetHashCode(ae);
      hash = hash * -1521134295 + EqualityComparer<DotTraceFilterFlags>.Default.GetHashCode(af);
      return hash;
    }}
    
    public override bool Equals(object obj) {
      return obj is DotTraceParameters other && Equals(other);
    }
    
    public bool Equals(DotTraceParameters other) {
      return EqualityComparer<System.DateTime>.Default.Equals(aa, other.aa) && EqualityComparer<string>.Default.Equals(ab, other.ab) && EqualityComparer<string>.Default.Equals(ac, other.ac) && EqualityComparer<System.Nullable<JetBrains.Common.Util.Metadata.FunctionUIDm>>.Default.Equals(ad, other.ad) && EqualityComparer<System.Nullable<JetBrains.Common.Util.Transforms.ModelRange>>.Default.Equals(ae, other.ae) && EqualityComparer<DotTraceFilterFlags>.Default.Equals(af, other.af);
    }
    
    /// <summary>
    /// <p>Deconstruct the current <see cref="DotTraceParameters" />.</p>
    /// </summary>
    /// <param name="MaxRequiredTime">
    /// <p>Acquired value of the <see cref="MaxRequiredTime" /> parameter.</p>
    /// </param>
    /// <param name="Snapshot">
    /// <p>Acquired value of the <see cref="Snapshot" /> parameter.</p>
    /// </param>
    /// <param name="Name">
    /// <p>Acquired value of the <see cref="Name" /> parameter.</p>
    /// </param>
    /// <param name="Function">
    /// <p>Acquired value of the <see cref="Function" /> parameter.</p>
    /// </param>
    /// <param name="Range">
    /// <p>Acquired value of the <see cref="Range" /> parameter.</p>
    /// </param>
    /// <param name="Flags">
    /// <p>Acquired value of the <see cref="Flags" /> parameter.</p>
    /// </param>
    public void Deconstruct(out System.DateTime MaxRequiredTime, out string Snapshot, out string Name, out System.Nullable<JetBrains.Common.Util.Metadata.FunctionUIDm> Function, out System.Nullable<JetBrains.Common.Util.Transforms.ModelRange> Range, out DotTraceFilterFlags Flags) {
      MaxRequiredTime = this.MaxRequiredTime;
      Snapshot = this.Snapshot;
      Name = this.Name;
      Function = this.Function;
      Range = this.Range;
      Flags = this.Flags;
    }
  }

  [System.Serializable]
  public struct GetSourceParameters : System.IEquatable<GetSourceParameters> {
    private string ag;
    private bool ah;
    
    public GetSourceParameters(string Fqn, bool IsMethod) {
      this.ag = Fqn;
      this.ah = IsMethod;
    }
    
    public string Fqn { get {
      return this.ag;
    }
    set {
      this.ag = value;
    } }
    public bool IsMethod { get {
      return this.ah;
    }
    set {
      this.ah = value;
    } }
    
    public override string ToString() {
      System.Text.StringBuilder printer = new System.Text.StringBuilder();
      printer.Append("GetSourceParameters");
      printer.Append(" { ");
      if (PrintMembers(printer)) { printer.Append(' '); }
      printer.Append('}');
      return printer.ToString();
    }
    /// <summary>
    /// <p>Append the parameters list to the specified builder.</p>
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder) {
      builder.Append("Fqn = ");
      builder.Append(this.Fqn);
      builder.Append(", IsMethod = ");
      builder.Append(this.IsMethod.ToString());
      return true;
    }
    
    public static bool operator !=(GetSourceParameters left, GetSourceParameters right) {
      return !left.Equals(right);
    }
    
    public static bool operator ==(GetSourceParameters left, GetSourceParameters right) {
      return left.Equals(right);
    }
    
    public override int GetHashCode() { unchecked {
      int hash = EqualityComparer<string>.Default.GetHashCode(ag);
      hash = hash * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(ah);
      return hash;
    }}
    
    public override bool Equals(object obj) {
      return obj is GetSourceParameters other && Equals(other);
    }
    
    public bool Equals(GetSourceParameters other) {
      return EqualityComparer<string>.Default.Equals(ag, other.ag) && ah == other.ah;
    }
    
    /// <summary>
    /// <p>Deconstruct the current <see cref="GetSourceParameters" />.</p>
    /// </summary>
    /// <param name="Fqn">
    /// <p>Acquired value of the <see cref="Fqn" /> parameter.</p>
    /// </param>
    /// <param name="IsMethod">
    /// <p>Acquired value of the <see cref="IsMethod" /> parameter.</p>
    /// </param>
    public void Deconstruct(out string Fqn, out bool IsMethod) {
      Fqn = this.Fqn;
      IsMethod = this.IsMethod;
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  public class IssueAgentOption
  {
    public readonly string Id;
    public readonly string Name;
    public readonly byte [] Icon;
    
    public IssueAgentOption(string id, string name, byte[] icon)
    {
      this.Id = id;
      
      this.Name = name;
      
      this.Icon = icon;
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  public class IssueThreshold
  {
    public readonly global::DPA.Core.Model.IssueType IssueType;
    public readonly long Threshold;
    
    public IssueThreshold(global::DPA.Core.Model.IssueType issueType, long threshold)
    {
      this.IssueType = issueType;
      
      this.Threshold = threshold;
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  public class IssueEnable
  {
    public readonly global::DPA.Core.Model.IssueType IssueType;
    public readonly bool IsEnabled;
    
    public IssueEnable(global::DPA.Core.Model.IssueType issueType, bool isEnabled)
    {
      this.IssueType = issueType;
      
      this.IsEnabled = isEnabled;
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  using global::DPA.Core.Storage.Dal.Issues;
  
  public class AllocationIssueProtocolPersistence: IIssueProtocolPersistence {
    private readonly ProtocolPersistence myProtocolPersistence;
    
    private readonly JetBrains.Rd.Impl.RdMap<global::DPA.Core.Model.Id.IssueId, IssueInfo<global::DPA.Core.Storage.Dal.Issues.AllocationDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.AllocationDalOccurrencePayload>> myProtocolIssues;
    
    protected AllocationIssueProtocolPersistence(ProtocolPersistence protocolPersistence, JetBrains.Rd.Impl.RdMap<global::DPA.Core.Model.Id.IssueId, IssueInfo<global::DPA.Core.Storage.Dal.Issues.AllocationDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.AllocationDalOccurrencePayload>> protocolIssues)
    {
      myProtocolPersistence = protocolPersistence;
      myProtocolIssues = protocolIssues;
    }
    
    public IssueInfo<global::DPA.Core.Storage.Dal.Issues.AllocationDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.AllocationDalOccurrencePayload> PersistIssue(global::DPA.Core.Model.Issue<global::DPA.Core.Model.Issues.AllocationIssuePayload, global::DPA.Core.Model.Issues.AllocationOccurrencePayload> allocationIssue)
    {
      return myProtocolPersistence.PersistIssue(allocationIssue, payload => new AllocationDalOccurrencePayload(payload.TotalAmount), payload => new AllocationDalIssuePayload(myProtocolPersistence.PersistString(payload.AllocatedTypeName)));
    }
    
    public void AddIssue(global::DPA.Core.Model.Issue issue)
    {
      myProtocolIssues.Add(issue.IssueId, PersistIssue((global::DPA.Core.Model.Issue<global::DPA.Core.Model.Issues.AllocationIssuePayload, global::DPA.Core.Model.Issues.AllocationOccurrencePayload>)issue));
    }
    
    public void RemoveIssue(global::DPA.Core.Model.Id.IssueId issueId)
    {
      myProtocolIssues.Remove(issueId);
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  public class ClosureAllocationIssueProtocolPersistence: JetBrains.DPA.Protocol.Core.AllocationIssueProtocolPersistence {
    public ClosureAllocationIssueProtocolPersistence(DpaProtocolProcessingScope root, ProtocolPersistence protocolPersistence): base(protocolPersistence, root.ActualClosureAllocationIssues)
    {
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  public class LohAllocationIssueProtocolPersistence: JetBrains.DPA.Protocol.Core.AllocationIssueProtocolPersistence {
    public LohAllocationIssueProtocolPersistence(DpaProtocolProcessingScope root, ProtocolPersistence protocolPersistence): base(protocolPersistence, root.ActualLohAllocationIssues)
    {
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  public class TopSohAllocationIssueProtocolPersistence: JetBrains.DPA.Protocol.Core.AllocationIssueProtocolPersistence {
    public TopSohAllocationIssueProtocolPersistence(DpaProtocolProcessingScope root, ProtocolPersistence protocolPersistence): base(protocolPersistence, root.ActualTopSohAllocationIssues)
    {
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  using global::DPA.Core.Storage.Dal.Issues;
  
  public class SqlCommandCountIssueProtocolPersistence: IIssueProtocolPersistence {
    private readonly JetBrains.Rd.Impl.RdMap<global::DPA.Core.Model.Id.IssueId, IssueInfo<global::DPA.Core.Storage.Dal.Issues.SqlCommandTextDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.TotalCountDalOccurrencePayload>> myProtocolIssues;
    
    private readonly ProtocolPersistence myProtocolPersistence;
    
    public SqlCommandCountIssueProtocolPersistence(DpaProtocolProcessingScope root, ProtocolPersistence protocolPersistence)
    {
      myProtocolIssues = root.ActualSqlCommandCountIssues;
      myProtocolPersistence = protocolPersistence;
    }
    
    public IssueInfo<global::DPA.Core.Storage.Dal.Issues.SqlCommandTextDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.TotalCountDalOccurrencePayload> PersistIssue(global::DPA.Core.Model.Issue<global::DPA.Core.Model.Issues.SqlCommandTextIssuePayload, global::DPA.Core.Model.Issues.TotalCountOccurrencePayload> allocationIssue)
    {
      return myProtocolPersistence.PersistIssue(allocationIssue, payload => new TotalCountDalOccurrencePayload(payload.TotalCount), payload => new SqlCommandTextDalIssuePayload(myProtocolPersistence.PersistString(payload.CommandText)));
    }
    
    public void AddIssue(global::DPA.Core.Model.Issue issue)
    {
      myProtocolIssues.Add(issue.IssueId, PersistIssue((global::DPA.Core.Model.Issue<global::DPA.Core.Model.Issues.SqlCommandTextIssuePayload, global::DPA.Core.Model.Issues.TotalCountOccurrencePayload>)issue));
    }
    
    public void RemoveIssue(global::DPA.Core.Model.Id.IssueId issueId)
    {
      myProtocolIssues.Remove(issueId);
    }
  }
}
namespace JetBrains.DPA.Protocol.Core {
  using global::DPA.Core.Storage.Dal.Issues;
  
  public class SqlRecordCountIssueProtocolPersistence: IIssueProtocolPersistence {
    private readonly JetBrains.Rd.Impl.RdMap<global::DPA.Core.Model.Id.IssueId, IssueInfo<global::DPA.Core.Storage.Dal.Issues.SqlCommandTextDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.SqlRecordCountDalOccurrencePayload>> myProtocolIssues;
    
    private readonly ProtocolPersistence myProtocolPersistence;
    
    public SqlRecordCountIssueProtocolPersistence(DpaProtocolProcessingScope root, ProtocolPersistence protocolPersistence)
    {
      myProtocolIssues = root.ActualSqlRecordCountIssues;
      myProtocolPersistence = protocolPersistence;
    }
    
    public IssueInfo<global::DPA.Core.Storage.Dal.Issues.SqlCommandTextDalIssuePayload, global::DPA.Core.Storage.Dal.Issues.SqlRecordCountDalOccurrencePayload> PersistIssue(global::DPA.Core.Model.Issue<global::DPA.Core.Model.Issues.SqlCommandTextIssuePayload, global::DPA.Core.Model.Issues.SqlRecordCountOccurrencePayload> allocationIssue)
    {
      return myProtocolPersistence.PersistIssue(allocationIssue, payload => new SqlRecordCountDalOccurrencePayload(payload.MaxRecordCount, payload.TotalRecordCount, payload.CommandsCount, payload.CommandsCountOverThreshold, payload.ActualThreshold), payload => new SqlCommandTextDalIssuePayload(myProtocolPersistence.PersistString(payload.CommandText)));
    }
    
    public void AddIssue(global::DPA.Core.Model.Issue issue)
    {
      myProtocolIssues.Add(issue.IssueId, PersistIssue((global::DPA.Core.Model.Issue<global::DPA.Core.Model.Issues.SqlCommandTextIssuePayload, global::DPA.Core.Model.Issues.SqlRecordCountOccurrencePayload>)issue));
    }
    
    public void RemoveIssue(global::DPA.Core.Model.Id.IssueId issueId)
    {
      myProtocolIssues.Remove(issueId);
    }
  }
}
