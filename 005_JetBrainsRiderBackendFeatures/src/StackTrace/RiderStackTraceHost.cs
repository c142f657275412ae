/*
 * Serves stack trace text for the solution model's stack trace filter provider. It registers
 * ApplyFilter, which turns a text into highlighters, and subscribes NavigateAction to hyperlink
 * clicks. Both paths parse text with StackTraceParser and walk the node tree with
 * RiderStackTraceVisitor, which gathers StackTraceHighlighterData entries. ApplyFilter maps each
 * entry to a model highlighter through CreateRiderHighlighter. NavigateAction parses the clicked
 * line again, finds the entry matching the hyperlink, and opens its file link or its resolved code
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Debugger.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.ProjectModel.Properties;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.IDE;
using JetBrains.IDE.StackTrace;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.MelbeTra.Feature.Services.Navigation.ExecutionHosting;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.StackTraces;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes.Resolve;
using JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Parsers;
using JetBrains.MelbeTra.Feature.Services.UI.ActiveText;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.Util.Logging;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Text;
using JetBrains.Diagnostics.StringInterpolation;

namespace JetBrains.Rider.Backend.Features.StackTrace
{
[SolutionComponent]
public class RiderStackTraceHost
{
private readonly ISolution mySolution;
private readonly StackTraceOptions myOptions;
private readonly StackTracePathResolverCache myResolverCache;
/// <summary>
/// Running number handed to every highlighter created here; it is only ever incremented and lives
/// as long as the component, so numbers keep rising across requests.
/// </summary>
private int myCounter;
private readonly IShellLocks myLocks;
private readonly ILogger myLogger;
private readonly StackTracePathResolverCache myPathResolverCache;
private readonly LinkNavigator myLinkNavigator;
private readonly IRiderHighlighterRegistry myRiderHighlighterRegistry;
private readonly IMainWindowPopupWindowContext myMainWindowPopupWindowContext;
private readonly CandidatesNavigator myCandidatesNavigator;
private readonly DataContexts myDataContexts;


public RiderStackTraceHost(Lifetime lifetime, ISolution solution, JetBrains.Rider.Model.SolutionModel solutionModel,
StackTracePathResolverCache resolverCache, StackTraceOptions options, IShellLocks locks, ILogger logger,
StackTracePathResolverCache pathResolverCache, LinkNavigator linkNavigator,
IRiderHighlighterRegistry riderHighlighterRegistry, IMainWindowPopupWindowContext mainWindowPopupWindowContext,
CandidatesNavigator candidatesNavigator, DataContexts dataContexts)
{
mySolution = solution;
var currentSolution = solutionModel.TryGetCurrentSolution();
// Without a current solution the constructor returns after storing only the solution, leaving the
// other fields unset and registering neither handler.
if (currentSolution == null)
return;
myOptions = options;
myLocks = locks;
myLogger = logger;
myPathResolverCache = pathResolverCache;
myLinkNavigator = linkNavigator;
myRiderHighlighterRegistry = riderHighlighterRegistry;
myResolverCache = resolverCache;
myMainWindowPopupWindowContext = mainWindowPopupWindowContext;
myCandidatesNavigator = candidatesNavigator;
myDataContexts = dataContexts;
// ApplyFilter is set as the provider's request handler, and the Navigate subscription ends with
// the given lifetime.
currentSolution.GetStackTraceFilterProvider().ApplyFilter.Set(ApplyFilter);
currentSolution.GetStackTraceFilterProvider().Navigate.Advise(lifetime, NavigateAction);
}

/// <summary>
/// Handles a click on a stack trace hyperlink under the read lock. Earlier results are not reused:
/// the line is parsed again, and the target is found by matching the hyperlink's attribute id and
/// range against the newly collected entries.
/// </summary>
private void NavigateAction(StackTraceNavigationPoint stackTraceNavigationPoint)
{
using (myLocks.UsingReadLock())
using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
{
myLogger.Verbose("Calling navigate action for Stacktrace hyperlink {0} on line \"{1}\"", stackTraceNavigationPoint.Hyperlink, stackTraceNavigationPoint.Line);
var line = stackTraceNavigationPoint.Line;
var parser = new StackTraceParser(line, mySolution, myResolverCache, myOptions.GetState(),
StackTraceProcessingOptions.ResolveIdentifiers | StackTraceProcessingOptions.ResolveActuality);
var stackTraceVisitor =
new RiderStackTraceVisitor(new ApplyFilterRequestSettings(false), mySolution);
// Parsing covers the whole line, from offset 0 to its length, so collected ranges are offsets
// within the line itself.
var rootNode = parser.Parse(0, line.Length);
stackTraceVisitor.VisitCompositeNode(rootNode);
var hyperlink = stackTraceNavigationPoint.Hyperlink;
var highlighterData = stackTraceVisitor.CollectedHighlighters.Find(
h => hyperlink.Matches(h.AttributeId, h.Range));
if (highlighterData == null)
{
// Without a matching entry the click only logs a warning.
myLogger.Warn("Unable to find highlighter for navigation");
return;
}
var navigationNode = highlighterData.NavigationNode;
var pathNode = navigationNode as PathNode;
if (pathNode != null)
{
// The path is resolved through the cache first; if that leaves Link null, the click does nothing.
StackTracePathResolver.ResolvePath(pathNode, myPathResolverCache, mySolution);
if (pathNode.Link == null)
return;
myLogger.Verbose("Calling navigate action for path {0}", pathNode.Link);
myLinkNavigator.Navigate(pathNode.Link, mySolution);
return;
}
var identifierNode = navigationNode as IdentifierNode;
if (identifierNode == null)
return;
StackTraceResolveHelper.ResolveCandidates(identifierNode, mySolution);
// Only the ResolvedActual and ResolvedPart states go on to navigation; any other state returns
// silently.
if (identifierNode.ResolveState.State != NodeState.ResolvedActual && identifierNode.ResolveState.State != NodeState.ResolvedPart)
return;
// Each navigatable candidate becomes an executor. When run, it opens the first text range computed
// for the element against this root node. If there is none, it falls back to a link built from the
// element alone, and does nothing if that link is null.
var candidateExecutors = identifierNode.ResolveState.NavigatableCandidates.Select(item =>
new DeclaredElementCandidateExecutor<IClrDeclaredElement>(item, element =>
{
var navigationInfo =
StackTraceResolveHelper.GetNavigationsToCodeWithElement(element, identifierNode, mySolution, rootNode);
var ranges = navigationInfo.TextRanges;
if (!ranges.IsNullOrEmpty())
{
var first = ranges.First();
first.Navigate(myMainWindowPopupWindowContext.Source);
return;
}
var link = StackTraceHighlighterUtil.GetLink(new []{element});
if (link != null)
myLinkNavigator.Navigate(link, mySolution);
})).ToList();
// The candidates navigator gets an empty data context together with the executor list.
myCandidatesNavigator.ExecuteCandidatesWithContext(myDataContexts.Empty, candidateExecutors);
}
}

[NotNull]
private RdTask<List<StackTraceHighlighter>> ApplyFilter(Lifetime lifetime, ApplyFilterRequest request)
{
using (myLocks.UsingReadLock())
{
var result = new RdTask<List<StackTraceHighlighter>>();
new StacktraceHighlightingReadActivity(lifetime, myLocks, mySolution, HighlightStacktrace, request, result)
.DoStart();
return result;
}

}

[NotNull]
[ItemNotNull]
private List<StackTraceHighlighter> HighlightStacktrace(ApplyFilterRequest request)
{
myLogger.WhenTrace()?.Log($"Trying to highlight text: {request.Text}");
// Entries are mapped one to one into model highlighters, in the visitor's order.
return CollectAllHighlighters(request).ToList(CreateRiderHighlighter);
}

[NotNull, ItemNotNull]
private IEnumerable<StackTraceHighlighterData> CollectAllHighlighters(ApplyFilterRequest request)
{
// Same parser setup as NavigateAction, but the visitor takes the request's own settings, which
// include whether exception types get breakpoint insertion points.
var parser = new StackTraceParser(request.Text, mySolution, myResolverCache, myOptions.GetState(),
StackTraceProcessingOptions.ResolveIdentifiers | StackTraceProcessingOptions.ResolveActuality);
var stackTraceVisitor = new RiderStackTraceVisitor(request.Settings, mySolution);
var rootNode = parser.Parse(0, request.Text.Length);
myLogger.WhenTrace()?.Log($"Found nodes:{Environment.NewLine}" + string.Join(Environment.NewLine, rootNode.Nodes.Select(node => $"{node.GetType()} at {node.Range}")));
// Checked after parsing and before visiting, so a cancelled request throws here instead of walking
// the tree; the visitor checks again while walking.
Interruption.Current.CheckAndThrow();
myLogger.WhenTrace()?.Log("Passed interruptable cookie check");
stackTraceVisitor.VisitCompositeNode(rootNode);
return stackTraceVisitor.CollectedHighlighters;
}

/// <summary>
/// Picks the highlighter kind in order: exception breakpoint insertion point; plain identifier when
/// there is no navigation node; generic hyperlink for non-path nodes; for paths, either a file
/// hyperlink or a generic one. The asserts require a non-null attribute id that is registered with
/// the highlighter registry.
/// </summary>
private StackTraceHighlighter CreateRiderHighlighter(StackTraceHighlighterData highlighterData)
{
var id = highlighterData.AttributeId;
Assertion.AssertNotNull(id, "id");
var range = highlighterData.Range;
var textAttributesKeyModel = myRiderHighlighterRegistry.GetTextAttributesKeyModel(id);
Assertion.AssertNotNull(textAttributesKeyModel, $"textAttributesKeyModel != null (id={id})");
var highlighterProperties = myRiderHighlighterRegistry.GetPropertiesOrDefault(id);
if (id == "Rider Exception Breakpoint Insertion Point")
{
// An insertion-point entry without a ProjectExceptionModel logs an error and falls through. The
// visitor gives such entries no navigation node, so they end up as plain identifier highlighters.
if (highlighterData.AdditionalInfo is not ProjectExceptionModel additionalInfo)
myLogger.Error($"Found highlighter data {id}, however, exception info is not provided");
else
return new StackTraceExceptionBreakpointInsertionPointHighlighter(additionalInfo,
textAttributesKeyModel, myCounter++, highlighterProperties, range.StartOffset, range.EndOffset);
}
if (highlighterData.NavigationNode == null)
return new StackTraceIdentifierHighlighter(textAttributesKeyModel,
myCounter++, highlighterProperties, range.StartOffset, range.EndOffset);
// Only the method attribute id marks a hyperlink as navigatable; path entries carry the path
// attribute id, so they get false.
var navigatable = highlighterData.AttributeId == "MelbeTra Stack Trace Method";

if (!(highlighterData.NavigationNode is PathNode pathNode))
return new StackTraceHyperlinkHighlighter(navigatable, textAttributesKeyModel,
myCounter++, highlighterProperties, range.StartOffset, range.EndOffset);

// The path is resolved here too, because highlighting happens without a click. A file hyperlink
// carrying Path, Line and Column is built only when Path is set and Link starts with the literal
// prefix; otherwise a generic hyperlink is used.
StackTracePathResolver.ResolvePath(pathNode, myPathResolverCache, mySolution);

// MelbeTra disable once PossibleNullReferenceException
StackTraceHighlighter highlighter = pathNode.Path == null || !pathNode.Link.StartsWith("ordinalfile")
? new StackTraceHyperlinkHighlighter(navigatable, textAttributesKeyModel, myCounter++, highlighterProperties, range.StartOffset,
range.EndOffset)
: new StackTraceFileHyperlinkHighlighter(pathNode.Path, pathNode.Line, pathNode.Column,
navigatable, textAttributesKeyModel, myCounter++, highlighterProperties, range.StartOffset,
range.EndOffset);
return highlighter;
}
}
}
