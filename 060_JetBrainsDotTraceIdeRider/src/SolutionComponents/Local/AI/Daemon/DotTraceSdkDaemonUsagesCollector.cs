/*
 * Records anonymous usage events for five dotTrace SDK tool calls, all under one event log group.
 * The constructor first creates string fields limited to fixed value lists and boolean presence
 * fields. It then registers each event with a shared set of fourteen common fields, plus fields
 * specific to that tool. Each Log method builds the common pairs from the call's format and filter
 * parameters, appends its own pairs in the order its event was registered, and logs them against
 * the solution. Free-form strings pass through Normalize or FilterAllowed, so only values from the
 * allowed arrays or the two sentinels are logged. Lists and numeric arguments are reduced to flags
 * that say whether they were supplied.
 */
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FeaturesStatistics;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.Annotations;
using JetBrains.Application.Parts;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI.Daemon
{
    // Collects anonymous usage statistics for the dotTrace SDK backend (MCP tools).
    // ONLY whitelisted enum strings and bool presence flags are emitted.
    [CounterUsagesCollector(Instantiation.ProjectModelElement)]
    public class DotTraceSdkDaemonUsagesCollector : CounterUsagesCollector
    {
        /// <summary>
        /// Event group with id "dottrace.ai.sdk" and version 1; all five events are registered on
        /// it, and GetGroup returns it to the statistics framework.
        /// </summary>
        private readonly EventLogGroup myGroup;

        /// <summary>
        /// The four string fields accept only the values in their matching arrays; the boolean
        /// fields that follow record only whether a filter was supplied, never its contents.
        /// </summary>
        private readonly StringEventField myFormatField;
        private readonly StringEventField myFilterEventField;
        private readonly StringEventField myFilterThreadStateField;
        private readonly StringEventField myFilterFileIoDirectionField;
        private readonly BooleanEventField myHasFilterThreadsField;
        private readonly BooleanEventField myHasFilterSubsystemsField;
        private readonly BooleanEventField myHasFilterFileIoFileNamesField;
        private readonly BooleanEventField myHasFilterGcTypesField;
        private readonly BooleanEventField myHasFilterGcGensField;
        private readonly BooleanEventField myHasFilterGcHeapsField;
        private readonly BooleanEventField myHasFilterAllocatedTypesField;
        private readonly BooleanEventField myHasFilterActivatingThreadsField;
        private readonly BooleanEventField myHasFilterCpuCoresField;
        private readonly BooleanEventField myHasTimeRangeField;

        /// <summary>
        /// Fields used only by the call tree event, appended after the common fields.
        /// </summary>
        private readonly StringEventField myMergeModeField;
        private readonly BooleanEventField myHasNodeIdField;
        private readonly BooleanEventField myHasMinOwnTimePercentField;
        private readonly BooleanEventField myHasMinTotalTimePercentField;
        private readonly BooleanEventField myHasMaxNodesField;

        /// <summary>
        /// Fields used only by the timeline event.
        /// </summary>
        private readonly BooleanEventField myHasBucketsField;
        private readonly StringListEventField myFilterIntervalsField;

        /// <summary>
        /// Fields used only by the timeline events event.
        /// </summary>
        private readonly StringListEventField myEventTypesField;
        private readonly BooleanEventField mySummariesOnlyField;
        private readonly BooleanEventField myHasMaxEventsField;

        private readonly VarargEventId myGetSnapshotInfoCalled;
        private readonly VarargEventId myGetSnapshotFiltersCalled;
        private readonly VarargEventId myGetCallTreeCalled;
        private readonly VarargEventId myGetTimelineCalled;
        private readonly VarargEventId myGetTimelineEventsCalled;

        /// <summary>
        /// Sentinels used by Normalize: Unspecified for null or empty input, Other for a non-empty
        /// value that is not in the list; each single-value array includes both, so they are valid
        /// values for the field.
        /// </summary>
        private const string Unspecified = "unspecified";
        private const string Other = "other";

        private static readonly string[] ourFormatValues = {"compact", "json", Unspecified, Other};
        private static readonly string[] ourFilterEventValues = {"time", "memory", "gc", "jit", "fileio", Unspecified, Other};
        private static readonly string[] ourThreadStateValues = {"none", "running", "waiting", Unspecified, Other};
        private static readonly string[] ourFileIoDirectionValues = {"none", "read", "write", Unspecified, Other};
        private static readonly string[] ourMergeModeValues = {"all", "system", "none", Unspecified, Other};
        /// <summary>
        /// The two list arrays carry no sentinels because FilterAllowed drops unknown entries
        /// instead of mapping them.
        /// </summary>
        private static readonly string[] ourIntervalChannelValues =
            {"ui-freeze", "gc", "http", "tasks", "jitting", "fileio", "sql", "exception", "contention"};
        private static readonly string[] ourTimelineEventTypeValues =
            {"exception", "sql", "http", "fileio", "jitting", "debugoutput", "contention"};

        public override EventLogGroup GetGroup() => myGroup;

        public DotTraceSdkDaemonUsagesCollector(FeatureUsageLogger featureUsageLogger)
        {
            // Version 1 of the group; the event and field names registered below make up its
            // schema.
            myGroup = new EventLogGroup("dottrace.ai.sdk", "dotTrace SDK", 1, featureUsageLogger);

            myFormatField = EventFields.String("format", "Output format", ourFormatValues);
            myFilterEventField = EventFields.String("filter_event", "Event type radio filter", ourFilterEventValues);
            myFilterThreadStateField = EventFields.String("filter_thread_state", "Thread state radio filter", ourThreadStateValues);
            myFilterFileIoDirectionField = EventFields.String("filter_file_io_direction", "File I/O direction radio filter", ourFileIoDirectionValues);
            myHasFilterThreadsField = EventFields.Boolean("has_filter_threads", "Threads filter applied");
            myHasFilterSubsystemsField = EventFields.Boolean("has_filter_subsystems", "Subsystems filter applied");
            myHasFilterFileIoFileNamesField = EventFields.Boolean("has_filter_file_io_file_names", "File I/O file names filter applied");
            myHasFilterGcTypesField = EventFields.Boolean("has_filter_gc_types", "GC types filter applied");
            myHasFilterGcGensField = EventFields.Boolean("has_filter_gc_gens", "GC generations filter applied");
            myHasFilterGcHeapsField = EventFields.Boolean("has_filter_gc_heaps", "GC heaps filter applied");
            myHasFilterAllocatedTypesField = EventFields.Boolean("has_filter_allocated_types", "Allocated types filter applied");
            myHasFilterActivatingThreadsField = EventFields.Boolean("has_filter_activating_threads", "Activating threads filter applied");
            myHasFilterCpuCoresField = EventFields.Boolean("has_filter_cpu_cores", "CPU cores filter applied");
            myHasTimeRangeField = EventFields.Boolean("has_time_range", "Explicit time range supplied");

            myMergeModeField = EventFields.String("merge_mode", "Call tree merge mode", ourMergeModeValues);
            myHasNodeIdField = EventFields.Boolean("has_node_id", "Drill-down into a subtree requested");
            myHasMinOwnTimePercentField = EventFields.Boolean("has_min_own_time_percent", "Custom min own-time threshold set");
            myHasMinTotalTimePercentField = EventFields.Boolean("has_min_total_time_percent", "Min total-time threshold set");
            myHasMaxNodesField = EventFields.Boolean("has_max_nodes", "Custom node cap set");

            myHasBucketsField = EventFields.Boolean("has_buckets", "Custom timeline bucket count set");
            myFilterIntervalsField = EventFields.StringList("filter_intervals", "Timeline interval channels requested", ourIntervalChannelValues);

            myEventTypesField = EventFields.StringList("event_types", "Timeline event types requested", ourTimelineEventTypeValues);
            mySummariesOnlyField = EventFields.Boolean("summaries_only", "Caller requested group summaries only (maxEvents=0)");
            myHasMaxEventsField = EventFields.Boolean("has_max_events", "Custom max events count set");

            // This must run after every field above is assigned, because BuildCommonFields reads
            // the fields, and reading them earlier would put nulls in the array; the same array is
            // reused for all five events.
            var commonFields = BuildCommonFields();
            myGetSnapshotInfoCalled = myGroup.RegisterVarargEvent("get_snapshot_info_called", "MCP tool dotTraceGetSnapshotInfo invoked", commonFields);
            myGetSnapshotFiltersCalled = myGroup.RegisterVarargEvent("get_snapshot_filters_called", "MCP tool dotTraceGetSnapshotFilters invoked", commonFields);
            // Concat places the call tree fields after the fourteen common ones, and
            // LogGetCallTreeCalled appends its pairs in this same order.
            myGetCallTreeCalled = myGroup.RegisterVarargEvent(
                "get_call_tree_called", "MCP tool dotTraceGetCallTree invoked",
                Concat(commonFields, myMergeModeField, myHasNodeIdField, myHasMinOwnTimePercentField, myHasMinTotalTimePercentField, myHasMaxNodesField));
            myGetTimelineCalled = myGroup.RegisterVarargEvent(
                "get_timeline_called", "MCP tool dotTraceGetTimeline invoked",
                Concat(commonFields, myHasBucketsField, myFilterIntervalsField));
            myGetTimelineEventsCalled = myGroup.RegisterVarargEvent(
                "get_timeline_events_called", "MCP tool dotTraceGetTimelineEvents invoked",
                Concat(commonFields, myEventTypesField, mySummariesOnlyField, myHasMaxEventsField));
        }

        public void LogGetSnapshotInfoCalled(ISolution solution, DotTraceSdkInfoArgs args)
        {
            // Snapshot info arguments carry no separate time range, so has_time_range reflects
            // only the start and end values in the filters.
            myGetSnapshotInfoCalled.Log(solution, BuildCommonPairs(args.Format, args.Filters, hasTimeRangeOverride: false).ToArray());
        }

        public void LogGetSnapshotFiltersCalled(ISolution solution, DotTraceSdkFiltersArgs args)
        {
            myGetSnapshotFiltersCalled.Log(solution, BuildCommonPairs(args.Format, args.Filters, hasTimeRangeOverride: false).ToArray());
        }

        public void LogGetCallTreeCalled(ISolution solution, DotTraceSdkTreeArgs args)
        {
            var pairs = BuildCommonPairs(args.Format, args.Filters, hasTimeRangeOverride: false);
            // Maps the raw merge mode to its listed spelling: "System" becomes "system", "foo"
            // becomes "other", and null becomes "unspecified".
            pairs.Add(myMergeModeField.With(Normalize(args.MergeMode, ourMergeModeValues)));
            // Only the presence of the node id and of the three limits below is logged, never
            // their values.
            pairs.Add(myHasNodeIdField.With(args.NodeId.HasValue));
            pairs.Add(myHasMinOwnTimePercentField.With(args.MinOwnTimePercent.HasValue));
            pairs.Add(myHasMinTotalTimePercentField.With(args.MinTotalTimePercent.HasValue));
            pairs.Add(myHasMaxNodesField.With(args.MaxNodes.HasValue));
            myGetCallTreeCalled.Log(solution, pairs.ToArray());
        }

        public void LogGetTimelineCalled(ISolution solution, DotTraceSdkTimelineArgs args)
        {
            // Timeline arguments have their own start and end; if either is set, has_time_range is
            // true even when the filters give no range.
            var hasTimeRangeOverride = args.TimeRangeStart != null || args.TimeRangeEnd != null;
            var pairs = BuildCommonPairs(args.Format, args.Filters, hasTimeRangeOverride);
            pairs.Add(myHasBucketsField.With(args.Buckets.HasValue));
            // Unknown channels are dropped and the others are spelled as listed: ["GC", "bogus",
            // "http"] logs ["gc", "http"].
            pairs.Add(myFilterIntervalsField.With(FilterAllowed(args.FilterIntervals, ourIntervalChannelValues)));
            myGetTimelineCalled.Log(solution, pairs.ToArray());
        }

        public void LogGetTimelineEventsCalled(ISolution solution, DotTraceSdkEventsArgs args)
        {
            var pairs = BuildCommonPairs(args.Format, args.Filters, hasTimeRangeOverride: false);
            pairs.Add(myEventTypesField.With(FilterAllowed(args.EventTypes, ourTimelineEventTypeValues)));
            // MaxEvents is nullable, and in C# null == 0 is false, so summaries_only is true only
            // for an explicit 0; in that case has_max_events is also true.
            pairs.Add(mySummariesOnlyField.With(args.MaxEvents == 0));
            pairs.Add(myHasMaxEventsField.With(args.MaxEvents.HasValue));
            myGetTimelineEventsCalled.Log(solution, pairs.ToArray());
        }

        /// <summary>
        /// The order here is the layout of the common fields, and BuildCommonPairs emits its pairs
        /// in the same order.
        /// </summary>
        private EventField[] BuildCommonFields() => new EventField[]
        {
            myFormatField, myFilterEventField, myFilterThreadStateField, myFilterFileIoDirectionField,
            myHasFilterThreadsField, myHasFilterSubsystemsField, myHasFilterFileIoFileNamesField,
            myHasFilterGcTypesField, myHasFilterGcGensField, myHasFilterGcHeapsField,
            myHasFilterAllocatedTypesField, myHasFilterActivatingThreadsField, myHasFilterCpuCoresField,
            myHasTimeRangeField,
        };

        /// <summary>
        /// The filters object and each of its list properties are read without null checks, so
        /// callers must pass non-null values; an empty list gives false.
        /// </summary>
        private List<EventPair> BuildCommonPairs([CanBeNull] string format, DotTraceSdkFilterParams filters, bool hasTimeRangeOverride)
        {
            // The range counts as present if the caller's override is set or if either end is
            // given in the filters.
            var hasTimeRange = hasTimeRangeOverride
                || filters.TimeRangeStart != null || filters.TimeRangeEnd != null;

            // The capacity of 14 matches the common field count; the Log methods append their
            // tool-specific pairs after these.
            return new List<EventPair>(14)
            {
                myFormatField.With(Normalize(format, ourFormatValues)),
                myFilterEventField.With(Normalize(filters.FilterEvent, ourFilterEventValues)),
                myFilterThreadStateField.With(Normalize(filters.FilterThreadState, ourThreadStateValues)),
                myFilterFileIoDirectionField.With(Normalize(filters.FilterFileIoDirection, ourFileIoDirectionValues)),
                myHasFilterThreadsField.With(filters.FilterThreads.Count > 0),
                myHasFilterSubsystemsField.With(filters.FilterSubsystems.Count > 0),
                myHasFilterFileIoFileNamesField.With(filters.FilterFileIoFileNames.Count > 0),
                myHasFilterGcTypesField.With(filters.FilterGcTypes.Count > 0),
                myHasFilterGcGensField.With(filters.FilterGcGens.Count > 0),
                myHasFilterGcHeapsField.With(filters.FilterGcHeaps.Count > 0),
                myHasFilterAllocatedTypesField.With(filters.FilterAllocatedTypes.Count > 0),
                myHasFilterActivatingThreadsField.With(filters.FilterActivatingThreads.Count > 0),
                myHasFilterCpuCoresField.With(filters.FilterCpuCores.Count > 0),
                myHasTimeRangeField.With(hasTimeRange),
            };
        }

        /// <summary>
        /// Returns the listed spelling of the first entry that matches ignoring case: "JSON" gives
        /// "json", "xml" gives "other", and "" or null gives "unspecified". The input "Other"
        /// matches the sentinel entry and returns "other".
        /// </summary>
        private static string Normalize([CanBeNull] string value, string[] allowed)
        {
            if (string.IsNullOrEmpty(value))
                return Unspecified;
            foreach (var candidate in allowed)
            {
                if (string.Equals(candidate, value, StringComparison.OrdinalIgnoreCase))
                    return candidate;
            }
            return Other;
        }

        /// <summary>
        /// Keeps the input order and the listed spelling, and drops null, empty or unknown entries.
        /// Duplicates are kept, so ["gc", "GC"] gives ["gc", "gc"]. A null or empty input gives a
        /// new empty list.
        /// </summary>
        private static List<string> FilterAllowed([CanBeNull] IList<string> raw, string[] allowed)
        {
            if (raw == null || raw.Count == 0)
                return new List<string>();
            var result = new List<string>(raw.Count);
            foreach (var value in raw)
            {
                if (string.IsNullOrEmpty(value))
                    continue;
                foreach (var candidate in allowed)
                {
                    if (string.Equals(candidate, value, StringComparison.OrdinalIgnoreCase))
                    {
                        result.Add(candidate);
                        // Stopping at the first match means each raw value adds at most one entry.
                        break;
                    }
                }
            }
            return result;
        }

        private static EventField[] Concat(EventField[] common, params EventField[] extra)
        {
            // Builds a new array so the shared common array is never changed; for the call tree
            // event, 14 common fields plus 5 extra give 19.
            var combined = new EventField[common.Length + extra.Length];
            Array.Copy(common, 0, combined, 0, common.Length);
            Array.Copy(extra, 0, combined, common.Length, extra.Length);
            return combined;
        }
    }
}
