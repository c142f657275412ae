/*
 * Pairs each SQL command's executing and executed events by command id, then groups finished
 * executions by call-tree position and command text. Each group keeps a running count and time
 * span in an observable property. The first execution of a group hands that property once to
 * SqlCommandCountIssuesHandler. The handler builds a presentation issue and keeps its counter and
 * end time in step with later updates. An executed event is counted only if its executing event
 * arrived first; otherwise it is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Rider.Model;
using JetBrains.Lifetimes;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Sql;
using DPA.Core.Model;
using DPA.Core.Processing.Impl.CodebaseFilterService;
using DPA.Core.Session;
using DPA.Core.Session.Metadata;
using DPA.Core.Settings;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Monitoring.Services.Issues;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Monitoring.Services.EventHandlers.Sql
{
    [UsedImplicitly]
    public class SqlCommandCountEventHandler
    {
        private static readonly ILogger ourLogger = Logger.GetLogger<SqlCommandCountEventHandler>();
        
        private readonly ClrSessionTickCalculator mySessionTickCalculator;
        private readonly ICallTree myCallTree;
        private readonly ISessionMethods mySessionMethods;
        private readonly SqlCommandCountIssuesHandler myIssuesHandler;
        
        /// <summary>
        /// Holds executing events until their executed counterpart arrives, keyed by command id. An
        /// entry is removed when matched, so an executing event that never completes stays here.
        /// </summary>
        private readonly Dictionary<Guid, EventWithTimestamp<EventWithCallstack<CommandExecuting>>> myExecutingCommandsMap = new Dictionary<Guid, EventWithTimestamp<EventWithCallstack<CommandExecuting>>>();
        /// <summary>
        /// One property per issue key. The handler subscribes to this same property instance, so it
        /// must be reused rather than replaced for later executions.
        /// </summary>
        private readonly Dictionary<IssueKey, ViewableProperty<IssueStatistics>> myIssuesMap = new Dictionary<IssueKey, ViewableProperty<IssueStatistics>>();
        
        public SqlCommandCountEventHandler([NotNull] Lifetime lifetime,
            [NotNull] IDataEventsProvider dataEventsProvider,
            [NotNull] IMonitoringSharedSettings settings,
            [NotNull] ClrSessionTickCalculator sessionTickCalculator,
            [NotNull] ICallTree callTree,
            [NotNull] ISessionMethods sessionMethods,
            [NotNull] SqlCommandCountIssuesHandler issuesHandler)
        {
            mySessionTickCalculator = sessionTickCalculator;
            myCallTree = callTree;
            mySessionMethods = sessionMethods;
            myIssuesHandler = issuesHandler;
            // Both subscriptions end with the given lifetime.
            dataEventsProvider.OnCommandExecuting.AdviseWithTimestamp(lifetime, OnCommandExecuting);
            dataEventsProvider.OnCommandExecuted.AdviseWithTimestamp(lifetime, OnCommandExecuted);
        }

        private void OnCommandExecuting(EventWithTimestamp<EventWithCallstack<CommandExecuting>> commandExecuting)
        {
            ourLogger.Trace($"CommandExecuting {commandExecuting.Timestamp} {commandExecuting.Event.Event.CommandId} {commandExecuting.Event.CallTreeIndex}");
            // Indexer assignment means a repeated command id replaces the earlier pending event
            // instead of throwing.
            myExecutingCommandsMap[commandExecuting.Event.Event.CommandId] = commandExecuting;
        }

        private void OnCommandExecuted(EventWithTimestamp<CommandExecuted> executed)
        {
            ourLogger.Trace($"CommandExecuted {executed.Timestamp} {executed.Event.CommandId}");

            // Remove both finds and consumes the pending event, so each executing event
            // contributes to at most one count. An executed event with no pending match is
            // dropped.
            if (!myExecutingCommandsMap.Remove(executed.Event.CommandId, out var commandExecutingEvent))
            {
                ourLogger.Trace($"no execution for {executed.Event.CommandId}");
                return;
            }

            // The same command text reached through a different call-tree index forms a separate
            // issue.
            var key = new IssueKey(commandExecutingEvent.Event.CallTreeIndex, commandExecutingEvent.Event.Event.CommandText);
            if (myIssuesMap.TryGetValue(key, out var property))
            {
                // Times come from the executing event, not the executed one. Example: executions
                // starting at t1 then t2 give (t1,t1,1) then (t1,t2,2). Assigning Value notifies
                // subscribers such as the Advise in CreatePresentationIssue.
                property.Value = property.Value.Update(mySessionTickCalculator.ToDateTime(commandExecutingEvent.Timestamp));
                return;
            }

            // Stored in the map before ProcessIssue is called, so executions that finish while it
            // runs update this same property.
            property = new ViewableProperty<IssueStatistics>(IssueStatistics.Create(mySessionTickCalculator.ToDateTime(commandExecutingEvent.Timestamp)));
            myIssuesMap[key] = property;

            ourLogger.Trace($"New issue: {key.CallTreeIndex} \n {string.Join("\n", myCallTree.ResolveStackTrace(commandExecutingEvent.Event.CallTreeIndex).StackFrames.Select(frame => mySessionMethods.GetMetadataMethod(frame.ManagedMethodIndex).MethodNameParts.Fqn))}");
            // The returned task is not awaited, so event handling continues immediately.
            myIssuesHandler.ProcessIssue(key, property).NoAwait();
        }

        /// <summary>
        /// Record struct equality compares both fields, so equal index and text find the same
        /// dictionary entry.
        /// </summary>
        public readonly record struct IssueKey(int CallTreeIndex, string CommandText) : ISqlIssueKey;

        public record struct IssueStatistics(DateTime Start, DateTime End, long Count) : ISqlIssueData<long>
        {
            public static IssueStatistics Create(DateTime start) => new IssueStatistics(start, start, 1);
            
            /// <summary>
            /// Keeps Start from the first execution, moves End forward and adds one to Count.
            /// </summary>
            public IssueStatistics Update(DateTime end) => this with { Start = Start, End = end, Count = Count + 1 };

            /// <summary>
            /// Exposes the execution count as the long metric required by
            /// ISqlIssueData&lt;long&gt;.
            /// </summary>
            public long Metric => Count;
        }
    }

    public class SqlCommandCountIssuesHandler : SqlIssuesHandler<SqlCommandCountEventHandler.IssueKey, SqlCommandCountEventHandler.IssueStatistics, long>
    {
        private IMonitoringSessionStatistics mySessionStatistics;
        /// <summary>
        /// The threshold is read once here for the details text. The base class receives the
        /// setting property itself.
        /// </summary>
        private readonly long myInitialThreshold;

        public SqlCommandCountIssuesHandler(IMonitoringSessionDataContainer sessionDataContainer, ISuppressService suppressService,
            global::DPA.Core.Session.Metadata.ICallTree callTree, global::DPA.Core.Session.Metadata.ISessionMetadata sessionMetadata,
            IAsyncResolver asyncResolver, global::DPA.Core.Settings.IMonitoringSharedSettings settings, ILicenseService licenseService,
            global::DPA.Core.ControllerScope.IProcessorFacade.SessionStartingArgs sessionStartingArgs,
            ICodebaseAccessService codebaseAccessService, IMonitoringSessionStatistics sessionStatistics, JetBrains.Lifetimes.Lifetime lifetime)
            : base(sessionDataContainer, suppressService, callTree, sessionMetadata, asyncResolver, settings.FilterState,
                settings.SqlCommandCountInspectionThreshold, licenseService.IsLicensed, sessionStartingArgs, codebaseAccessService, IssueType.SqlCommandCount, lifetime)
        {
            mySessionStatistics = sessionStatistics;
            myInitialThreshold = settings.SqlCommandCountInspectionThreshold.Value;
        }

        /// <summary>
        /// Suppression depends only on command text and parameters parsed from messageId. The
        /// call-tree index plays no part.
        /// </summary>
        protected override SuppressState<long> GetSuppressState(SqlCommandCountEventHandler.IssueKey issueKey, string messageId)
            => SuppressionUtils.GetSqlCountSuppressState(
                issueKey.CommandText,
                SuppressionUtils.ParseParameters(messageId));
        
        /// <summary>
        /// Creates the expandable issue from the first execution's statistics and subscribes it to
        /// later changes for the rest of myLifetime.
        /// </summary>
        protected override IIssue CreatePresentationIssue(SqlCommandCountEventHandler.IssueKey key,
            IReadonlyProperty<SqlCommandCountEventHandler.IssueStatistics> issueStatisticsProperty,
            Method method, StackTrace stacktrace)
        {
            var issuePayload = new IssuePayload(
                MonitoringDataKind.SqlCommandCount,
                canBeAggregated: true,
                stackTrace: stacktrace,
                resolvedSource: key.CommandText,
                counterMetric:  issueStatisticsProperty.Value.Count,
                ideDetailsFactory: () =>
                {
                    // The details are built by a factory, so frame text and statistics are
                    // computed when details are opened, not when the issue is created.
                    var selectedFrames = new StringBuilder()
                        .AppendIssueStackFrames(stacktrace.StackFrames.WhereNotNull(), null, false, true)
                        .ToString();

                    // Reads the property's current value at that moment, so the details show the
                    // latest count.
                    var detailsInfo = GetDetailsInfo(issueStatisticsProperty.Value);

                    // Uses the async declaration method when one exists, so the tab title and tab
                    // id name the declaring method.
                    return new OpenDetailsArgs(
                        tabTitle: (method.AsyncDeclarationMethod ?? method).NameParts.Name,
                        issueName: IssueType.SqlCommandCount.PresentFullName(),
                        issueDescription: IssueType.SqlCommandCount.PresentDescription(),
                        issueKind: IssueType.SqlCommandCount.ToMonitoringDataKind().HelpKeyword().ToString(),
                        customInfo: detailsInfo.CustomInfo,
                        highlightings: detailsInfo.Highlightings,
                        tabId: (method.AsyncDeclarationMethod ?? method).NameParts.Fqn,
                        menuItemData: string.Empty,
                        query: key.CommandText,
                        stackFrames: selectedFrames,
                        issueStatisticsArgs: new IssueStatisticsArgs(mySessionStatistics.Id.ActivityId, 512)
                    );
                },
                methodDetails: method);

            // The issue starts at the first execution's start time.
            var presentationIssue = mySessionDataContainer.StartExpandableIssue(MonitoringDataKind.SqlCommandCount, issueStatisticsProperty.Value.Start, issuePayload);
            issueStatisticsProperty.Advise(myLifetime, statistics =>
            {
                // If the payload is null, only the issue end is moved.
                presentationIssue.Payload?.WithCounterMetric(statistics.Count);
                mySessionDataContainer.MoveExpandableIssueEnd(presentationIssue, statistics.End);
            });

            return presentationIssue;        
        }

        private Core.Actions.IssueDetailsInfo GetDetailsInfo(SqlCommandCountEventHandler.IssueStatistics data)
        {
            // Builds the text together with a list of highlight ranges whose offsets point into
            // that same text.
            List<IssueInfoHiglighting> highlightings = new List<IssueInfoHiglighting>();
            StringBuilder sb = new StringBuilder();

            var header = Core.Resources.Strings.IssueNode_Details_Process + ": " + ProgramName + "\n";
            AppendWithHighlight(header, IssueInfoHighlightingId.CoreGrayText);

            var process = "  " + Core.Resources.Strings.IssueNode_Details_ExecutionsCount + ": ";
            AppendWithHighlight(process, IssueInfoHighlightingId.Default);

            var count = data.Count.Times(true);
            AppendWithHighlight(count, IssueInfoHighlightingId.CoreTextBold);
            AppendWithHighlight("\n", IssueInfoHighlightingId.Default);

            var splitByCalls = "  " + Core.Resources.Strings.IssueNode_Details_Threshold + ": ";
            AppendWithHighlight(splitByCalls, IssueInfoHighlightingId.Default);

            var countSplittedByCalls = myInitialThreshold.Commands(true);
            AppendWithHighlight(countSplittedByCalls, IssueInfoHighlightingId.CoreTextBold);
            AppendWithHighlight("\n", IssueInfoHighlightingId.Default);

            return new Core.Actions.IssueDetailsInfo(
                sb.ToString(),
                highlightings);

            // Records [start, end) offsets in sb for each appended piece. Example: a 20-character
            // header gets 0–20, and the next piece starts at 20. All text must go through this
            // helper or the offsets drift.
            void AppendWithHighlight(string text, IssueInfoHighlightingId issueInfoHighlightingId = IssueInfoHighlightingId.Default)
            {
                var first = sb.Length;
                sb.Append(text);
                highlightings.Add(new IssueInfoHiglighting(issueInfoHighlightingId, first, sb.Length));
            }
        }
    }

}
