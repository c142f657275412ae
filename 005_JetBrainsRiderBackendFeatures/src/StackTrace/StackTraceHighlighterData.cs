/*
 * Holds one highlight found by the visitor: its text range, a required attribute id, an optional
 * node to navigate to, and an optional payload such as the exception model of an insertion point.
 * All values are set once in the constructor.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.StackTrace
{
internal class StackTraceHighlighterData
{
public StackTraceHighlighterData(TextRange range, [NotNull]string attributeId, [CanBeNull] StackTraceNode navigationNode,
[CanBeNull] object additionalInfo = null)
{
AttributeId = attributeId;
NavigationNode = navigationNode;
AdditionalInfo = additionalInfo;
Range = range;
}

[NotNull]
public string AttributeId { get; }

[CanBeNull]
public StackTraceNode NavigationNode { get; }

[CanBeNull]
public object AdditionalInfo { get; }

public TextRange Range { get; }

}
}
