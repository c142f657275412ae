/*
 * Collects what is known about one monitoring issue: its kind, optional configuration text, a
 * formatted call stack, a resolved method or type name, resolved source and a metric. Some values
 * come through the constructor and others arrive later through the With methods. Each of those
 * methods sets a plain field and a data controller together, so that both direct readers and
 * subscribers see the update. Once configuration text is present, or both a name and source are
 * present, the payload yields an IssueSemanticDescriptor, whose equality decides whether two
 * issues match.
 */
using DPA.Core.Actions;
using DPA.Core.Model;
using DPA.Monitoring.AI;
using DPA.Monitoring.Services.EventHandlers;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Common.Util.Metadata;
using JetBrains.Common.Util.TextUtils;
using JetBrains.Rider.Model;
using JetBrains.Util;
using System.Text;
using Method = DPA.Core.Model.Method;

namespace DPA.Monitoring.Services.Issues;

public class IssuePayload
{
  public IDataProvider<MetricData> MetricDataProvider => myMetricDataController;

  public MonitoringDataKind Kind { get; }
  /// <summary>
  /// Becomes true only when the name and source controllers both hold non-null values;
  /// configuration text plays no part here, unlike ReadyForMatching.
  /// </summary>
  public IDataProvider<bool> IsReady { get; }
  /// <summary>
  /// Builds a new descriptor on every read, or returns null until ReadyForMatching holds; the
  /// configuration text becomes the descriptor's ConnectionString.
  /// </summary>
  public IssueSemanticDescriptor? SemanticDescriptor =>
    ReadyForMatching
      ? new IssueSemanticDescriptor(Kind, myConfigurationText, myResolvedName?.EntityName, myResolvedName?.EntityLocation,
        myResolvedName?.Signature, myResolvedSource, myCallStack)
      : null;

  public OpenDetailsArgs? IdeDetails => myIdeDetailsFactory?.Invoke();

  public ITaskForLLM? TaskForLLM { get; }
  public FunctionUIDm? Fuid { get; }
  public ResolvedName? ResolvedName => myResolvedName;
  public IDataProvider<ResolvedName?> ResolvedNameProvider => myResolvedNameController;
  public bool CanBeAggregated { get; }
  public bool ReadyForMatching => myConfigurationText is not null || (myResolvedName is not null && myResolvedSource is not null);

  /// <summary>
  /// Starts with an empty MetricData, so subscribers get a value even when no metric is ever set.
  /// </summary>
  private readonly IDataController<MetricData> myMetricDataController = DataProviders.Create(new MetricData(null, null));
  private readonly string? myConfigurationText;
  private readonly string? myCallStack;
  /// <summary>
  /// Created without an initial value; it is only set when a name is resolved.
  /// </summary>
  private readonly IDataController<ResolvedName?> myResolvedNameController = DataProviders.CreateWithoutValue<ResolvedName?>();
  private readonly IDataController<string?> myResolvedSourceController = DataProviders.CreateWithoutValue<string>();

  private ResolvedName? myResolvedName;
  private string? myResolvedSource;

  private MetricData? myMetricData;
  private readonly Func<OpenDetailsArgs>? myIdeDetailsFactory;

  public IssuePayload(MonitoringDataKind kind, bool canBeAggregated, string? configurationText = null, string? resolvedSource = null,
    FunctionUIDm? fuid = null, StackTrace? stackTrace = null,
    long? counterMetric = null, TimeSpan? durationMetric = null, Func<OpenDetailsArgs>? ideDetailsFactory = null,
    Method? methodDetails = null,
    ITaskForLLM? taskForLlm = null)
  {
    Kind = kind;
    CanBeAggregated = canBeAggregated;
    TaskForLLM = taskForLlm;
    myIdeDetailsFactory = ideDetailsFactory;
    Fuid = fuid;
    myConfigurationText = configurationText;
    myCallStack = stackTrace == null
      ? null
      : new StringBuilder()
        .AppendIssueStackFrames(stackTrace.StackFrames.WhereNotNull(), null, true)
        .ToString();

    if (methodDetails is not null)
    {
      // For an async method, the declaring method supplies the short name and the namespace and
      // type, while Fqn and signature still come from the method itself.
      var nameParts = (methodDetails.AsyncDeclarationMethod ?? methodDetails).NameParts;
      myResolvedNameController.Value = myResolvedName = new ResolvedName(IsMethod: true,
        EntityName: nameParts.Name,
        EntityLocation: nameParts.NamespaceAndType,
        Fqn: methodDetails.NameParts.Fqn,
        Signature: methodDetails.NameParts.EtwSignature);
    }

    if (resolvedSource is not null)
      myResolvedSourceController.Value = myResolvedSource = resolvedSource;

    if (counterMetric is not null || durationMetric is not null)
    {
      myMetricData = myMetricDataController.Value = new MetricData(counterMetric, durationMetric);
    }

    IsReady = myResolvedNameController.Combine<ResolvedName?, string?>(myResolvedSourceController)
      .Transform(x => x.First is not null && x.Second is not null);
  }

  public void WithResolvedName(AllocationTypeInfo typeDetails)
  {
    // Resolves the name as a type rather than a method, so Signature is null; as the left side of
    // the descriptor comparison, that null skips the signature check.
    myResolvedNameController.Value
      = myResolvedName
        = new ResolvedName(IsMethod: false,
          EntityName: typeDetails.TypeName,
          EntityLocation: typeDetails.Namespace,
          Fqn: typeDetails.Fqn,
          Signature: null!);
  }

  public void WithResolvedSource(string source)
  {
    myResolvedSource = myResolvedSourceController.Value = source;
  }

  /// <summary>
  /// Replaces any stored metric, including a duration, with the count alone.
  /// </summary>
  public void WithCounterMetric(long count)
  {
    myMetricData = myMetricDataController.Value = new MetricData(Count: count, null);
  }

  /// <summary>
  /// Keeps the longest duration seen: with 2 s stored, 1 s is ignored and 3 s replaces it. Writing
  /// a duration drops any stored count.
  /// </summary>
  public void WithDurationMetric(TimeSpan value)
  {
    if (myMetricData is null || myMetricData.Value.Timespan is null || value > myMetricData.Value.Timespan)
    {
      myMetricData = myMetricDataController.Value = new MetricData(null, Timespan: value);
    }
  }
}

public record IssueSemanticDescriptor(
  MonitoringDataKind Kind,
  string? ConnectionString,
  string? EntityName,
  string? EntityLocation,
  string? Signature,
  string? SourceText,
  string? CallStack
)
{
  /// <summary>
  /// Built from Kind only. Connection string, source and call stack are compared case-insensitively
  /// or by similarity, and a null field matches any value, so hashing other fields could split equal
  /// descriptors.
  /// </summary>
  private readonly int myHashCode =
    Kind.GetHashCode();

  public virtual bool Equals(IssueSemanticDescriptor? other) => Equals(this, other);
  
  /// <summary>
  /// Kind must match, then connection strings ignoring case; equal entity names also need equal
  /// location and signature, while a missing left name falls back to source similarity above 0.7.
  /// </summary>
  private static bool Equals(IssueSemanticDescriptor? left, IssueSemanticDescriptor? right)
  {
    if (left is null || right is null)
      return false;
    if (left.Kind != right.Kind)
      return false;
    if (left.ConnectionString?.Equals(right.ConnectionString, StringComparison.OrdinalIgnoreCase) == false)
      return false;

    // The switch runs on a nullable bool, where null means the left side has no entity name.
    switch (left.EntityName?.Equals(right.EntityName, StringComparison.Ordinal))
    {
      case true:
        if (left.EntityLocation?.Equals(right.EntityLocation, StringComparison.Ordinal) == false)
          return false;
        return left.Signature?.Equals(right.Signature, StringComparison.Ordinal) != false;
      case false:
        return false;
      default:
        if (left.SourceText is not null && TextSimilarity.Compare(left.SourceText, right.SourceText) <= 0.7)
          return false;
        break;
    }

    if (left.SourceText is not null && TextSimilarity.Compare(left.SourceText, right.SourceText) <= 0.7)
      return false;

    return true;
  }

  public override int GetHashCode() => myHashCode;
}
