/*
 * Walks a parsed stack trace tree and records a StackTraceHighlighterData, in visit order, for
 * each resolved identifier that has an attribute id and for each resolved path. When the request
 * settings ask for it, it also records a zero-length exception breakpoint insertion point after
 * identifiers whose candidates are all exception types. Callers read CollectedHighlighters after
 * VisitCompositeNode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.MelbeTra.Feature.Services.StackTraces;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes.Resolve;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;

namespace JetBrains.Rider.Backend.Features.StackTrace
{
internal class RiderStackTraceVisitor : StackTraceVisitor
{
[NotNull, ItemNotNull] public List<StackTraceHighlighterData> CollectedHighlighters { get; } = new();
private readonly ApplyFilterRequestSettings myApplyFilterRequestSettings;
/// <summary>
/// The base Exception type is looked up at most once per visitor, and only when the earlier
/// exception conditions pass.
/// </summary>
private readonly Lazy<ITypeElement> myBaseExceptionDeclaredElement;

public RiderStackTraceVisitor(ApplyFilterRequestSettings applyFilterRequestSettings, ISolution solution)
{
myApplyFilterRequestSettings = applyFilterRequestSettings;
myBaseExceptionDeclaredElement =
new Lazy<ITypeElement>(() =>
solution.GetPsiServices().Symbols.TryFindTypeElement<Exception>(LibrarySymbolScope.FULL));
}

/// <summary>
/// Any() is needed because All() is true for an empty candidate list. The insertion point is empty
/// and placed at the end of RangeOfArea, is added before the identifier's own entry, and uses the
/// first candidate's exception model. Children are then visited: qualifier, type parameters,
/// parameters, CLR notations.
/// </summary>
public override void VisitResolvedNode(IdentifierNode node)
{
if (myApplyFilterRequestSettings.LookForExceptionTypes && !node.ParameterListExists && node.Parent is CompositeNode &&
myBaseExceptionDeclaredElement.Value is { } exceptionClass &&
node.ResolveState.Candidates.Any() && node.ResolveState.Candidates.All(candidate =>
{
return candidate is ITypeElement candidateClass &&
candidateClass.IsDescendantOf(exceptionClass);
}))
{
CollectedHighlighters.Add(new StackTraceHighlighterData(
new TextRange(node.RangeOfArea.EndOffset, node.RangeOfArea.EndOffset),
"Rider Exception Breakpoint Insertion Point",
null,
additionalInfo:
((ITypeElement)node.ResolveState.Candidates.First()).ToProjectExceptionModel()));
}
Interruption.Current.CheckAndThrow();
var attributeId = StackTraceHighlighterUtil.TryGetAttributeId(node);
if (attributeId != null)
{
CollectedHighlighters.Add(new StackTraceHighlighterData(node.Range, attributeId,
ToNavigatableNode(node)));
}

if (node.Qualifier != null)
node.Qualifier.Accept(this);
foreach (var typeParameter in node.TypeParameters)
typeParameter.Accept(this);
if (node.ParameterList != null)
foreach (var parameter in node.ParameterList)
parameter.Accept(this);
foreach (var notation in node.ClrNotations)
notation.Accept(this);
}

public override void VisitResolvedPath(PathNode node)
{
Interruption.Current.CheckAndThrow();
var attributeId = "MelbeTra Stack Trace Path";
CollectedHighlighters.Add(new StackTraceHighlighterData(node.Range, attributeId, node));
}

/// <summary>
/// Plain text yields no highlighters.
/// </summary>
public override void VisitText(TextNode node)
{
}

public override void VisitParameter(ParameterNode node)
{
Interruption.Current.CheckAndThrow();
// Only the parameter's type is visited.
node.Type.Accept(this);
}

[CanBeNull]
private static StackTraceNode ToNavigatableNode(IdentifierNode node)
{
if (node.ResolveState.State == NodeState.ResolvedActual || node.ResolveState.State == NodeState.ResolvedPart)
return node;
return null;
}
}
}
