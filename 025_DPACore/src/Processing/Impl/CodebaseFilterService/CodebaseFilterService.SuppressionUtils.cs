/*
 * Decides whether a profiler issue on a method is suppressed by a SuppressMessage attribute in the
 * DPA category. IsMethodSuppressed resolves the method's declared element and reads that element's
 * own SuppressMessage attributes through TryParseAttribute. It matches each check id against the
 * issue type through the inspection tree, then hands the MessageId, split into key/value pairs by
 * ParseParameters, to a filter supplied by the caller. The filters here turn those pairs into a
 * SuppressState: suppressed outright, not suppressed, or suppressed only up to a threshold.
 * GetCheckId and GetMessageId build strings that these parsers read back.
 */
using DPA.Core.Model;
using DPA.Core.Presentation.Impl.Highlightings;
using DPA.Core.Resources;
using DPA.Core.Util;
using JetBrains.Collections;
using JetBrains.Metadata.Reader.API;
using JetBrains.MelbeTra.Intentions.CSharp.DisableWarning;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace DPA.Core.Processing.Impl.CodebaseFilterService;

public record struct SuppressAttributeData(string CheckId, string? MessageId);

/// <summary>
/// A three-way result for a filter: suppressed, not suppressed, or suppressed only while a metric
/// stays at or below Threshold.
/// </summary>
public readonly struct SuppressState<T>
{
    private readonly SuppressStatus myStatus;
    private readonly T? myThreshold;

    public T? Threshold => myThreshold;

    /// <summary>
    /// Threshold stays default here, so it only means something when IsCheckMetric is true.
    /// </summary>
    public SuppressState(bool isSuppressed)
    {
        myThreshold = default;
        myStatus = isSuppressed ? SuppressStatus.Suppressed : SuppressStatus.NotSuppressed;
    }

    public SuppressState(T threshold)
    {
        myStatus = SuppressStatus.CheckMetric;
        myThreshold = threshold;
    }

    public bool IsSuppressed => myStatus == SuppressStatus.Suppressed;
    public bool IsNotSuppressed => myStatus == SuppressStatus.NotSuppressed;
    public bool IsCheckMetric => myStatus == SuppressStatus.CheckMetric;

    /// <summary>
    /// Suppressed is 0, so a default-initialized SuppressState reports IsSuppressed.
    /// </summary>
    private enum SuppressStatus
    {
        Suppressed = 0,
        NotSuppressed = 1,
        CheckMetric = 2
    }
}

public static class SuppressionUtils
{
    /// <summary>
    /// The first positional argument of an attribute must equal this exact string for
    /// TryParseAttribute to accept it.
    /// </summary>
    public static readonly string DpaCategory = "MelbeTra.DPA";

    public static readonly IClrTypeName SuppressMessageAttribute =
        DisableBySuppressMessageHelper.SuppressMessageAttributeFqn;

    /// <summary>
    /// Returns true as soon as one matching attribute suppresses the issue. An attribute matches
    /// when it has the DPA category, its check id covers issueType, and it either has no MessageId
    /// or the filter accepts the parsed MessageId pairs.
    /// </summary>
    public static bool IsMethodSuppressed<TContext>(
        SuppressIssueType issueType,
        TContext context,
        Func<TContext, IEnumerable<KeyValuePair<string, string>>, bool> isSuppressedByMessageIdFilter,
        MethodNameParts method, MethodDeclarationsCache myMethodDeclarationsCache,
        ISet<string> memberNamesWithIgnoreAttribute, JetBrains.Metadata.Reader.API.IModuleReferenceResolveContext myModuleReferenceResolveContext)
    {
        // Constructors always go on to the attribute lookup, while other methods do so only when
        // their name is in memberNamesWithIgnoreAttribute.
        if (!IsConstructorFrame(method.Name) && !memberNamesWithIgnoreAttribute.Contains(method.Name)) return false;
        // The compilation context cookie stays open for the rest of the method and is disposed on
        // return.
        using var _ = CompilationContextCookie.GetOrCreate(myModuleReferenceResolveContext);
        if (!myMethodDeclarationsCache.TryGetDeclaredElement(method, out var element)) return false;
        if (element is not IAttributesOwner attributesOwner) return false;

        // Only attributes declared on the element itself are read.
        foreach (var attribute in attributesOwner.GetAttributeInstances(SuppressMessageAttribute,
                     AttributesSource.Self))
        {
            if (!TryParseAttribute(attribute, out var checkId, out var messageId)) continue;
            if (!IsSuppressedByIssueType(issueType, checkId)) continue;
            // An attribute without a MessageId suppresses unconditionally.
            if (messageId is null || isSuppressedByMessageIdFilter(context, ParseParameters(messageId))) return true;
        }

        return false;
    }

    private static bool IsConstructorFrame(string methodName) => methodName is ".ctor" or ".cctor";

    /// <summary>
    /// Both outputs are null whenever this returns false. On success checkId is set, while
    /// messageId is still null if MessageId is missing or is not a constant string.
    /// </summary>
    public static bool TryParseAttribute(IAttributeInstance attribute, out string? checkId, out string? messageId)
    {
        checkId = null;
        messageId = null;

        var first = attribute.PositionParameter(0);
        if (!first.IsConstant) return false;
        var firstValue = first.ConstantValue;
        if (!firstValue.IsString()) return false;
        if ((string?)firstValue.Value != DpaCategory) return false;

        var second = attribute.PositionParameter(1);
        if (!second.IsConstant) return false;
        var secondValue = second.ConstantValue;
        if (!secondValue.IsString()) return false;
        // The check id must be a constant string that starts with "DPA".
        if (secondValue.Value is not string checkIdString || !checkIdString.StartsWith("DPA")) return false;
        checkId = checkIdString;

        var third = attribute.NamedParameter("MessageId");
        var messageValue = third.IsConstant ? third.ConstantValue : null;
        messageId = messageValue != null && messageValue.IsString() ? (string?)messageValue.Value : null;

        return true;
    }

    /// <summary>
    /// A check id such as "X: some text" is cut at its first colon to the key "X". The key is
    /// looked up anywhere in the tree starting at All. The issue type counts as covered if it maps
    /// from that node or from any node traversed from it. An unknown key returns false.
    /// </summary>
    public static bool IsSuppressedByIssueType(SuppressIssueType issueType, string checkId)
    {
        var index = checkId.IndexOf(":", StringComparison.InvariantCulture);
        var inspectionId = index >= 0 ? checkId.Substring(0, index) : checkId;
        var node = InspectionsSuppressTree.TraverseTree(InspectionsSuppressTree.All)
            .FirstOrDefault(n => n.Key == inspectionId);
        if (node is null) return false;

        // Nodes whose key has no entry in IssueKeyToType are skipped.
        return InspectionsSuppressTree.TraverseTree(node)
            .Select(n => InspectionsSuppressTree.IssueKeyToType.TryGetValue(n.Key, out var i) ? i : (SuppressIssueType?)null)
            .WhereNotNull()
            .Select(it => it!.Value)
            .ToArray()
            .Contains(issueType);
    }

    /// <summary>
    /// Runs lazily and yields nothing for null. "a: 1;b:2" gives (a, 1) and (b, 2). A part with no
    /// colon, or with two colons such as "t: 1:30", makes a pair count other than two and is
    /// dropped.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, string>> ParseParameters(string? messageId)
    {
        if (messageId is null) yield break;
        foreach (var parameter in messageId.Split(';'))
        {
            if (parameter.IsNullOrEmpty()) continue;
            var keyValue = parameter.Trim().Split(':');
            if (keyValue.Length == 2) yield return new KeyValuePair<string, string>(keyValue[0], keyValue[1].TrimStart());
        }
    }

    /// <summary>
    /// With a threshold of 100ms, a 100ms duration is suppressed and a 101ms duration is not.
    /// </summary>
    public static bool IsAspDurationIssueSuppressedByMessageIdFilter(TimeSpan duration, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        var state = GetDurationSuppressState(parameters);

        return state.IsSuppressed || (state.IsCheckMetric && duration <= state.Threshold);
    }

    /// <summary>
    /// Without a Duration key the result is suppressed outright, and it is never NotSuppressed. If
    /// several Duration keys appear, the last one wins.
    /// </summary>
    public static SuppressState<TimeSpan> GetDurationSuppressState(IEnumerable<KeyValuePair<string, string>> parameters)
    {
        TimeSpan? durationLimit = null;
        foreach (var parameter in parameters)
        {
            var (key, value) = parameter;
            if (key == Strings.Suppress_AttributeMessageId_Duration)
            {
                // An unparsable time becomes TimeSpan.MaxValue, so any duration falls under the
                // threshold.
                durationLimit = SizeConverter.TryParseTime(value) ?? TimeSpan.MaxValue;
            }
        }

        return durationLimit is { } threshold ? new SuppressState<TimeSpan>(threshold) : new SuppressState<TimeSpan>(true);
    }
    
    public static bool IsSqlCommandDurationIssueSuppressedByMessageIdFilter(TimeSpan duration, string? commandText, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        var state = GetSqlCommandDurationSuppressState(commandText, parameters);
        return state.IsSuppressed || (state.IsCheckMetric && duration <= state.Threshold);
    }

    /// <summary>
    /// Command keys act as substring filters on commandText, and any one match is enough. If
    /// Command keys are present but none matches, the result is NotSuppressed. If there are no
    /// Command keys, the command counts as matching.
    /// </summary>
    public static SuppressState<TimeSpan> GetSqlCommandDurationSuppressState(string? commandText, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        bool? isCommandSuppressed = null;
        TimeSpan? durationLimit = null;
        foreach (var parameter in parameters)
        {
            var (key, value) = parameter;
            if (key == Strings.Suppress_AttributeMessageId_Command)
            {
                // The first Command key switches the state from "no filter" to "filter present,
                // unmatched".
                isCommandSuppressed ??= false;
                if (!isCommandSuppressed.Value && SuppressedBySqlCommandTextFilter(commandText, value))
                {
                    isCommandSuppressed = true;
                }
            }
            else if (key == Strings.Suppress_AttributeMessageId_Duration)
            {
                durationLimit = SizeConverter.TryParseTime(value) ?? TimeSpan.MaxValue;
            }
        }

        // This covers both a matching command and the absence of any command filter. The duration
        // key then decides between a threshold and outright suppression.
        if (isCommandSuppressed is true or null)
        {
            return durationLimit is { } threshold ? new SuppressState<TimeSpan>(threshold) : new SuppressState<TimeSpan>(true);
        }

        return new SuppressState<TimeSpan>(false);
    }
    
    /// <summary>
    /// Count and record-count issues share GetSqlCountSuppressState, so a single Count key limits
    /// both.
    /// </summary>
    public static bool IsSqlCommandCountIssueSuppressedByMessageIdFilter(long count, string? commandText, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        var state = GetSqlCountSuppressState(commandText, parameters);
        return state.IsSuppressed || (state.IsCheckMetric && count <= state.Threshold);
    }
    
    public static bool IsSqlRecordCountIssueSuppressedByMessageIdFilter(long count, string? commandText, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        var state = GetSqlCountSuppressState(commandText, parameters);
        return state.IsSuppressed || (state.IsCheckMetric && count <= state.Threshold);
    }

    public static bool IsSqlConnectionCountIssueSuppressedByMessageIdFilter(long count, string connectionString, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        var state = GetSqlConnectionCountSuppressState(connectionString, parameters);
        return state.IsSuppressed || (state.IsCheckMetric && count <= state.Threshold);
    }

    /// <summary>
    /// This mirrors GetSqlCommandDurationSuppressState but reads a Count limit instead of a
    /// duration.
    /// </summary>
    public static SuppressState<long> GetSqlCountSuppressState(string? commandText, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        bool? isCommandSuppressed = null;
        long? countLimit = null;
        foreach (var parameter in parameters)
        {
            var (key, value) = parameter;
            if (key == Strings.Suppress_AttributeMessageId_Command)
            {
                isCommandSuppressed ??= false;
                if (!isCommandSuppressed.Value && SuppressedBySqlCommandTextFilter(commandText, value))
                {
                    isCommandSuppressed = true;
                }
            }
            else if (key == Strings.Suppress_AttributeMessageId_Count)
            {
                // An unparsable count resets the limit to null, so unless a later Count key
                // parses, the result is suppressed outright.
                countLimit = long.TryParse(value, out var count) ? count : null;
            }
        }

        if (isCommandSuppressed is true or null)
        {
            return countLimit is { } threshold ? new SuppressState<long>(threshold) : new SuppressState<long>(true);
        }

        return new SuppressState<long>(false);
    }

    /// <summary>
    /// commandText receives the connection string here, and Connection keys are matched against it
    /// as substrings.
    /// </summary>
    public static SuppressState<long> GetSqlConnectionCountSuppressState(string? commandText, IEnumerable<KeyValuePair<string, string>> parameters)
    {
        bool? isCommandSuppressed = null;
        long? countLimit = null;
        foreach (var parameter in parameters)
        {
            var (key, value) = parameter;
            if (key == Strings.Suppress_AttributeMessageId_Connection)
            {
                isCommandSuppressed ??= false;
                if (!isCommandSuppressed.Value && SuppressedBySqlConnectionStringFilter(commandText, value))
                {
                    isCommandSuppressed = true;
                }
            }
            else if (key == Strings.Suppress_AttributeMessageId_Count)
            {
                countLimit = long.TryParse(value, out var count) ? count : null;
            }
        }

        if (isCommandSuppressed is true or null)
        {
            return countLimit is { } threshold ? new SuppressState<long>(threshold) : new SuppressState<long>(true);
        }

        return new SuppressState<long>(false);
    }

    /// <summary>
    /// Matching is a case-sensitive ordinal substring test against the whole command text.
    /// </summary>
    private static bool SuppressedBySqlCommandTextFilter(string? commandText, string commandTextFilterValue) =>
        commandText!.Contains(commandTextFilterValue);

    private static bool SuppressedBySqlConnectionStringFilter(string? connectionString, string connectionStringFilterValue) =>
        connectionString!.Contains(connectionStringFilterValue);

    /// <summary>
    /// Produces "Key: Description", which IsSuppressedByIssueType cuts back to Key at the first
    /// colon.
    /// </summary>
    public static string GetCheckId(this InspectionsSuppressTree.IssueNode node) => node.Key + ": " + node.Description;

    /// <summary>
    /// Produces a "key: value" pair in the form ParseParameters splits and GetSqlCountSuppressState
    /// reads.
    /// </summary>
    public static string GetMessageId(long value) =>
        $"{Strings.Suppress_AttributeMessageId_Count}: {value}";

    /// <summary>
    /// Adds one to the floored millisecond value. If ToMsFloor returns 250 for 250.7ms, the message
    /// says 251ms, so the observed duration stays at or below the threshold.
    /// </summary>
    public static string GetMessageId(TimeSpan value) =>
        $"{Strings.Suppress_AttributeMessageId_Duration}: {SizeConverter.ToMsFloor(value) + 1}ms";
}
