/*
 * Holds one monitoring session's live data: an event timeline, named counters and an issue list,
 * and keeps the timeline and the issue list in step. Sampled values are stamped with the time of
 * the last timer tick. Issues carry explicit start and end times and are registered on the
 * timeline under their own numeric id, so they can later be stopped or removed. Issues come in
 * three shapes: a closed range, a set of ranges that AddIssueRanges can grow, and an open issue
 * that StartIssue begins and StopIssue closes. The container registers itself with the shared data
 * container for its lifetime, and when the profiled process ends it asks for analysis of any
 * snapshot the session reported.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector.Dal;
using DPA.Core.Settings;
using DPA.Core.Session;
using DPA.Core.SolutionComponents;
using DPA.Monitoring.Services.Issues;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Timeline.Framework.Interface.EventJournal;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Annotations;
using EventKinds = DPA.Monitoring.DataTypes.EventKinds;

namespace DPA.Monitoring.Services
{
    /// <summary>
    /// Each public method that touches the timeline first maps the kind through ToEventKind; kinds
    /// without an event kind still reach the issue list but leave no mark on the timeline.
    /// </summary>
    public class MonitoringSessionDataContainer : IMonitoringSessionDataContainer
    {
        private readonly IStreamingStorage myStreamingStorage;

        public event EventHandler? IssuesUpdated;

        /// <summary>
        /// Keyed by (Category, Name), so setting a counter with the same pair replaces the stored
        /// one instead of adding a second.
        /// </summary>
        readonly ConcurrentDictionary<(string, string), Counter> myCounters = new ConcurrentDictionary<(string, string), Counter>();
        /// <summary>
        /// Timeline offset of the last timer tick. It stays zero until the first tick, so values
        /// added before then land at the timeline origin.
        /// </summary>
        private TimeSpan myNow = TimeSpan.Zero;
        public IEventJournal Timeline { get; }
        public JetBrains.Rider.Model.ProtocolSession ProtocolSession { get; }
        public IMonitoringSessionStatistics SessionStatistics { get; }
        public ISuppressService SuppressService { get; }
        public IMonitoringSharedSettings Settings { get; }
        public ClrSessionTickCalculator TickCalculator { get; }
        public MonitoringDataContainer MonitoringContainer { get; }
        public IControlEvents ControlEvents { get; }
        public ProcessLifetime ProcessLifetime { get; }
        /// <summary>
        /// Converts the last tick's offset to wall-clock time, so it advances only in tick-sized
        /// steps.
        /// </summary>
        public DateTime Now
        {
            get { return Timeline.GetDateFromTimestamp(myNow); }
        }

        public IEnumerable<Counter> Counters
        {
            get { return myCounters.Values; }
        }

        readonly IssueList myList;
        public (int Count, int Filtered, int Muted, int Original) GetIssueCount()
        {
            return myList.GetIssueCount();
        }

        /// <summary>
        /// Mirrors ProtocolSession.SnapshotPath; while it is null or blank, both termination
        /// handlers skip their analysis calls.
        /// </summary>
        public string SnapshotPath { get; private set; } = null;
        public bool IsNative { get; }

        /// <summary>
        /// Shared id source for issues. It is incremented atomically before use, so the first issue
        /// gets id 2 and concurrent callers never share an id. The id also serves as the timeline
        /// event value that ties timeline marks back to their issue.
        /// </summary>
        int myTimelineValueCounter = 1;

        public MonitoringSessionDataContainer(Lifetime lifetime,
            IProcessorFacade.SessionStartingArgs sessionArgs,
            IMonitoringSharedSettings settings,
            ProcessLifetime processLifetime,
            MonitoringDataContainer dataContainer,
            JetBrains.Rider.Model.ProtocolSession session,
            ClrSessionTickCalculator tickCalculator,
            IMonitoringSessionStatistics statistics,
            IControlEvents controlEvents,
            TimerService timerService,
            IStreamingStorage streamingStorage,
            ISuppressService suppressService,
            IAutoProfilingTrigger autoProfilingTrigger,
            IIssueFilterStorage filterStorage)
        {
            Settings = settings;

            // IssueList receives a callback that raises IssuesUpdated on this container, together
            // with a reference to the container itself.
            myList = new IssueList(lifetime, filterStorage, () => { IssuesUpdated?.Invoke(this, EventArgs.Empty); },
                this);

            this.myStreamingStorage = streamingStorage;
            MonitoringContainer = dataContainer;
            ProtocolSession = session;
            SessionStatistics = statistics;
            ProcessLifetime = processLifetime;
            TickCalculator = tickCalculator;
            IsNative = sessionArgs.IsNative;
            ControlEvents = controlEvents;
            SuppressService = suppressService;

            // The timeline origin is one second before construction, with one-millisecond
            // resolution; TimestampsAreAdequate measures its accepted window from this origin.
            Timeline = new JetBrains.Common.Timeline.Framework.EventJournal.EventJournal(DateTime.Now - TimeSpan.FromSeconds(1),
                TimeSpan.FromMilliseconds(1), 32, true);

            // The tick handler lives only while both the process and the session are alive, so
            // myNow stops advancing once the profiled process ends.
            timerService.Tick.Advise(processLifetime.Lifetime.Intersect(lifetime), _ =>
            {
                myNow = Timeline.Now;
            });

            ProtocolSession.SnapshotPath.Advise(lifetime, x =>
            {
                SnapshotPath = x;
            });

            // When the process ends before the session does, a reported snapshot is passed on for
            // analysis; if the session lifetime is already gone, no analysis is requested.
            processLifetime.Lifetime.Intersect(lifetime).OnTermination(() =>
            {
                if (lifetime.IsAlive && !String.IsNullOrWhiteSpace(SnapshotPath))
                {
                    autoProfilingTrigger.RequestAnalysis(SnapshotPath);
                }
            });

            // The session lifetime's termination handler below undoes this registration and also
            // discards any analysis requested for the snapshot.
            dataContainer.RegisterSessionContainer(this);
            lifetime.OnTermination(() =>
            {
                dataContainer.DeleteSessionContainer(this);
                if (!String.IsNullOrWhiteSpace(SnapshotPath))
                {
                    autoProfilingTrigger.DiscardAnalysis(SnapshotPath);
                }
            });
        }

        public IIssue GetIssue(int index, bool includeFiltered)
        {
            return myList.GetIssue(index, includeFiltered);
        }

        public void SetCounter(Counter counter)
        {
            myCounters.AddOrUpdate((counter.Category, counter.Name), counter, (_, _) => counter);
        }

        /// <summary>
        /// Samples carry no time of their own: each one is recorded as a zero-length event at the
        /// last tick time. Kinds without a timeline mapping are dropped silently.
        /// </summary>
        public void AddValue(MonitoringDataKind kind, double value)
        {
            var evKind = kind.ToEventKind();
            if (evKind != null)
            {
                Timeline.Register(evKind.Value, EventValue.From(value), myNow, myNow);
            }
        }

        /// <summary>
        /// Same as the double overload, for integral values.
        /// </summary>
        public void AddValue(MonitoringDataKind kind, long value)
        {
            var evKind = kind.ToEventKind();
            if (evKind != null)
            {
                Timeline.Register(evKind.Value, EventValue.From(value), myNow, myNow);
            }
        }

        /// <summary>
        /// Plain events have no id and use the value 0; an event whose start or end lies outside
        /// the timeline window is dropped without notice.
        /// </summary>
        public void AddEvent(MonitoringDataKind kind, DateTime start, DateTime end)
        {
            var evKind = kind.ToEventKind();
            if (evKind != null && TimestampsAreAdequate(start, end))
            {
                Timeline.Register(evKind.Value, EventValue.From(0), start, end);
            }
        }

        /// <summary>
        /// An id is taken even when the kind has no timeline mapping; in that case no range is
        /// kept, so the issue is created with an empty range list. Ranges outside the timeline
        /// window are left off both the timeline and the issue.
        /// </summary>
        public IIssue AddIssueWithMultipleRanges(MonitoringDataKind kind,
            IEnumerable<(DateTime start, DateTime end)> ranges,
            TimeSpan duration, IssuePayload payload)
        {
            var id = Interlocked.Increment(ref myTimelineValueCounter);
            var evKind = kind.ToEventKind();
            var validRanges = new List<(DateTime start, DateTime end)>();
            if (evKind != null)
            {
                foreach (var (start, end) in ranges)
                {
                    if (!TimestampsAreAdequate(start, end))
                        continue;
                    
                    Timeline.Register(evKind.Value, EventValue.From(id), start, end);
                    validRanges.Add((start, end));
                }
            }

            // A null payload passes this check.
            if (payload?.CanBeAggregated == true)
                throw new NotSupportedException();
            var issue = Issue.CreateIssueWithMultipleRanges(id, kind, validRanges, duration, payload);
            myList.InsertIssue(issue);
            return issue;
        }

        /// <summary>
        /// Extends an issue made by AddIssueWithMultipleRanges. Only the first incoming range may
        /// replace the stored last range: if it starts at the same instant and ends later, the
        /// older, shorter copy is removed from both the timeline and the issue. For example, a
        /// stored (10:00:00, 10:00:05) followed by an incoming (10:00:00, 10:00:08) leaves only the
        /// longer range.
        /// </summary>
        public void AddIssueRanges(IIssue issue,
            IEnumerable<(DateTime start, DateTime end)> ranges)
        {
            var evKind = issue.Kind.ToEventKind();
            // A kind with no timeline mapping returns here, so neither the timeline nor the
            // issue's ranges change.
            if (evKind == null)
                return;
            if (issue.Ranges == null)
                throw new InvalidOperationException("Issue should be created with AddIssueWithMultipleRanges");
            DateTime? last = null;
            var first = true;
            foreach (var (start, end) in ranges)
            {
                if (first)
                {
                    first = false;
                    //an issue is growing and the last range is not closed
                    var lastRange = issue.Ranges.LastOrDefault();
                    // The Any check guards against the default tuple that LastOrDefault returns
                    // for an empty list.
                    if (issue.Ranges.Any() && lastRange.start == start && lastRange.end < end)
                    {
                        Timeline.Remove(evKind.Value, EventValue.From(issue.Id), lastRange.start, lastRange.end, true);
                        ((Issue) issue).RemoveLastRange();
                    }
                }

                if (TimestampsAreAdequate(start, end))
                {
                    Timeline.Register(evKind.Value, EventValue.From(issue.Id), start, end);
                    ((Issue) issue).AddRange(start, end);
                    last = end;
                }
            }

            // The issue end follows the last accepted range; if every range was rejected, the end
            // stays as it was.
            if (last.HasValue)
            {
                ((Issue) issue).SetEnd(last.Value);
            }
        }

        /// <summary>
        /// Unlike AddIssueWithMultipleRanges, this method needs a non-null payload. The issue joins
        /// the list even when its range is kept off the timeline.
        /// </summary>
        public IIssue AddIssue(MonitoringDataKind kind, DateTime start, DateTime end, IssuePayload payload)
        {
            if (payload.CanBeAggregated)
                throw new NotSupportedException();
            var issue = Issue.CreateIssue(Interlocked.Increment(ref myTimelineValueCounter), kind, start, end, payload);
            var evKind = issue.Kind.ToEventKind();
            if (evKind != null && TimestampsAreAdequate(start, end))
            {
                Timeline.Register(evKind.Value, EventValue.From(issue.Id), start, end);
            }
            myList.InsertIssue(issue);
            return issue;
        }

        /// <summary>
        /// Registers a running timeline event from the start time only; StopIssue later closes it
        /// through StopRunning, using the same id and start.
        /// </summary>
        public IIssue StartIssue(MonitoringDataKind kind, DateTime start, IssuePayload payload)
        {
            var issue = Issue.CreateIssueWithoutEnd(
                Interlocked.Increment(ref myTimelineValueCounter), kind, start, payload);
            var evKind = issue.Kind.ToEventKind();
            if (evKind != null)
            {
                if (TimestampsAreAdequate(start))
                {
                    Timeline.Register(evKind.Value, EventValue.From(issue.Id), start);
                }
            }
            myList.InsertIssue(issue);
            return issue;
        }

        /// <summary>
        /// Returns an existing issue with a matching payload instead of creating a duplicate. New
        /// expandable issues go into the list only and get no timeline event;
        /// MoveExpandableIssueEnd moves their end.
        /// </summary>
        public IIssue StartExpandableIssue(MonitoringDataKind kind, DateTime start, IssuePayload payload)
        {
            var issue = myList.TryFindIssue(payload);
            if (issue != null)
                return issue;

            issue = Issue.CreateIssueWithoutEnd(
                Interlocked.Increment(ref myTimelineValueCounter), kind, start, payload);
            myList.InsertIssue(issue);

            return issue;
        }

        /// <summary>
        /// Changes the end on the issue alone and leaves the timeline untouched. The argument must
        /// be the concrete Issue type, or the cast throws.
        /// </summary>
        public void MoveExpandableIssueEnd(IIssue issue, DateTime end)
        {
            ((Issue) issue).SetEnd(end);
        }

        /// <summary>
        /// The issue's end is set even when the end time falls outside the timeline window and the
        /// running event stays open.
        /// </summary>
        public void StopIssue(IIssue issue, DateTime end)
        {
            var evKind = issue.Kind.ToEventKind();
            if (evKind != null)
            {
                if (TimestampsAreAdequate(end))
                {
                    Timeline.StopRunning(evKind.Value, EventValue.From(issue.Id), issue.Start, end);
                }
            }

            ((Issue) issue).SetEnd(end);
        }

        /// <summary>
        /// Multi-range issues are removed range by range and others by their single span; spans
        /// outside the timeline window are skipped because they were never registered.
        /// IssuesUpdated is raised directly once the issue is removed from the list.
        /// </summary>
        public void RemoveIssue(IIssue issue)
        {
            var evKind = issue.Kind.ToEventKind();
            if (evKind != null)
            {
                if (issue.Ranges != null)
                {
                    foreach (var (start, end) in issue.Ranges)
                    {
                        if (TimestampsAreAdequate(start, end))
                        {
                            Timeline.Remove(evKind.Value, EventValue.From(issue.Id), start, end, false);
                        }
                    }
                }
                else if (TimestampsAreAdequate(issue.Start, issue.End))
                {
                    Timeline.Remove(evKind.Value, EventValue.From(issue.Id), issue.Start, issue.End, false);
                }
            }

            myList.RemoveIssue(issue);
            IssuesUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Accepts a time only inside the window from the timeline origin to 2e9 milliseconds after
        /// it, about 23 days. When a second time is given, it must pass the same check. The two
        /// times are not compared with each other.
        /// </summary>
        private bool TimestampsAreAdequate(DateTime first, DateTime? second = null)
        {
            if (first < Timeline.GetDateFromTimestamp(TimeSpan.Zero) ||
                first > Timeline.GetDateFromTimestamp(TimeSpan.FromMilliseconds(2e+9)))
            {
                return false;
            }

            if (second is { } value)
            {
                return TimestampsAreAdequate(value);
            }
            return true;
        }

        public int GetIssueIndex(IIssue issue)
        {
            return myList.GetIssueIndex(issue);
        }

        public int GetNearestIssueIndex(DateTime time)
        {
            return myList.GetNearestIssueIndex(time);
        }

        public void SetIssueKindVisibility(MonitoringDataKind kind, bool hidden)
        {
            myList.SetIssueKindVisibility(kind, hidden);
        }

        public void SetIssueMuted(IIssue issue, bool muted)
        {
            myList.SetIssueMuted(issue, muted);
        }

        public IEnumerable<MonitoringDataKind> VisibleIssueKinds => myList.VisibleIssueKinds;

        public bool MutedIssueVisibility
        {
            get => myList.MutedIssueVisibility;
            set => myList.MutedIssueVisibility = value;
        }

        public void DontRemoveSnapshot()
        {
            myStreamingStorage.TakeSnapshotFileOwnership();
        }
    }

    public static class Extensions
    {
        /// <summary>
        /// Only these seven kinds have a timeline event kind. Every other kind, including the SQL
        /// and ASP kinds, maps to null, and the container's methods then keep that kind off the
        /// timeline.
        /// </summary>
        public static EventKind? ToEventKind(this MonitoringDataKind kind)
        {
            switch (kind)
            {
                case MonitoringDataKind.TotalMemoryUsage:
                    return EventKinds.TotalMemoryUsage;
                case MonitoringDataKind.ManagedMemoryUsage:
                    return EventKinds.ManagedMemoryUsage;
                case MonitoringDataKind.CpuUsage:
                    return EventKinds.CpuUsage;
                case MonitoringDataKind.Gc:
                    return EventKinds.Gc;
                case MonitoringDataKind.GcPressure:
                    return EventKinds.GcPressure;
                case MonitoringDataKind.UiFreeze:
                    return EventKinds.UiFreeze;
                case MonitoringDataKind.Hotspot:
                    return EventKinds.Hotspot;
                default:
                    return null;
            }
        }
    }
}
