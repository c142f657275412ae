/*
 * Merges three kernel trace streams (stack walks, profiler sample ticks and thread scheduling
 * events) into per-thread timeline samples in timestamp order. Each stream keeps one parsed event
 * pending. Once all three hold one, the earliest is processed, turning perf-info ticks, context
 * switches and ready events into expand points on that thread's CurrentSampleState. Each new
 * expand closes the interval opened by the previous one on the same thread and fires it through
 * IClrEvents.OnSortedSampling with that interval's call stack and thread state, nudging timestamps
 * forward so intervals never overlap. ReadEvents drives this in bounded batches; the pending
 * events and per-thread states are plain fields with no locking, so calls are expected to be
 * sequential.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using DPA.Core.ControllerScope;
using DPA.Core.DataCollector.Dal;
using DPA.Core.DataCollector.Dal.Sampling;
using DPA.Core.DataCollector.Dal.V2;
using DPA.Core.DataCollector.Dal.V2.MSNT_SystemTrace.V16;
using DPA.Core.Session;
using DPA.Core.Session.Impl;
using JetBrains.Annotations;
using JetBrains.Common.MemoryMappedStorage;
using JetBrains.Common.Timeline.EventLog.Interface;
using JetBrains.DotTrace.DalInterface.Timeline;
using JetBrains.DotTrace.Features.Processing.Timeline.Layers.Base;
using JetBrains.DotTrace.Features.Processing.Timeline.V2;
using JetBrains.Lifetimes;
using JetBrains.Timeline.EventLog.Converter.Events.ManifestBased.MSNT_SystemTrace.V16;
using JetBrains.Util;
using JetBrains.Util.Logging;
using BeatyBit.Armature;
using V2 = JetBrains.DotTrace.Features.Processing.Timeline.V2;

namespace DPA.Core.DataSessionScope;

[UsedImplicitly]
public class KernelEventsProcessor
{
    private readonly IClrEvents                                            myClrEvents;
    private readonly CallstackStatistics                                   myStatistics;
    /// <summary>
    /// Upper bound on events handled per ReadEvents call, so one call does a bounded slice of work
    /// before returning MoreEvents.
    /// </summary>
    private const    int                                                   EventsPerTask = 1000;
    private static readonly    ILogger                                     ourLogger     = Logger.GetLogger<KernelEventsProcessor>();
    private readonly SectionParserStreamReader<OneEventBuffer, Parser>     myKernelCallStacksReader;
    private readonly SectionParserStreamReader<OneEventBuffer, Parser>     myKernelPerfInfoReader;
    private readonly SectionParserStreamReader<OneEventBuffer, Parser>     myKernelThreadReader;
    /// <summary>
    /// One look-ahead event per stream; null means the slot is empty, and ReadEvent pulls the next
    /// event from that stream's reader before merging.
    /// </summary>
    private          EventWithTimestamp<PerfInfo>?                         myLastParsedPerfInfo;
    private          EventWithTimestamp<ThreadsInfo>?                      myLastParsedThreadInfo;
    private          EventWithTimestamp<CallStack>?                        myLastParsedKernelCallStack;
    /// <summary>
    /// Per-thread interval state keyed by thread id; entries are created on first use and not
    /// removed here, so it grows with the number of distinct threads seen.
    /// </summary>
    private readonly Dictionary<ThreadId, CurrentSampleState>              myCurrentSampleStates = new();

    public KernelEventsProcessor(
        MediatorSessionId mediatorSessionId,
        [NotNull] IClrEvents                  clrEvents,
        [Inject(TimelineSectionTypes.KernelCallStacks)] IMemoryMappedSection kernelCallStacksSection,
        [Inject(TimelineSectionTypes.KernelPerfInfoV1)] IMemoryMappedSection kernelPerfInfoSection,
        [Inject(TimelineSectionTypes.KernelThreadV16)]    IMemoryMappedSection kernelThreadSection,
        [NotNull]                             CallstackStatistics        statistics,
        Lifetime                              lifetime)
    {
        myClrEvents  = clrEvents ?? throw new ArgumentNullException(nameof(clrEvents));
        myStatistics = statistics ?? throw new ArgumentNullException(nameof(statistics));
        // Each section gets its own reader bound to the lifetime, so the three streams are read
        // independently and merged by timestamp in ReadEvent.
        myKernelCallStacksReader = new SectionParserStreamReader<OneEventBuffer, Parser>(lifetime, kernelCallStacksSection);
        myKernelPerfInfoReader   = new SectionParserStreamReader<OneEventBuffer, Parser>(lifetime, kernelPerfInfoSection);
        myKernelThreadReader     = new SectionParserStreamReader<OneEventBuffer, Parser>(lifetime, kernelThreadSection);
    }

    /// <summary>
    /// We need to read the events sequentially in a cooperative manner.
    /// </summary>
    /// <returns>MoreEvents, if more events may be read, NoEvents or Finished otherwise.</returns>
    public SectionReadStatus ReadEvents(CancellationToken cancellationToken, ulong timestampToRead)
    {
        var readEvents = 0;
        // Stops after EventsPerTask events or on cancellation; both end with MoreEvents so the
        // caller knows to call again.
        while (readEvents < EventsPerTask && !cancellationToken.IsCancellationRequested)
        {
            var status = ReadEvent(timestampToRead);
            // NoEvents means the merge is waiting for input or for timestampToRead to advance; it
            // is passed straight up, and the event is not counted.
            switch (status)
            {
                case SectionReadStatus.NoEvents:
                    return SectionReadStatus.NoEvents;
                case SectionReadStatus.Finished:
                    return SectionReadStatus.Finished;
            }

            readEvents++;
        }

        return SectionReadStatus.MoreEvents;
    }

    /// <summary>
    /// Returns the thread's state, adding a fresh one with all fields at their defaults (zero
    /// timestamp) the first time the thread is seen.
    /// </summary>
    private CurrentSampleState GetOrCreateSampleState(ThreadId threadId)
    {
        if (!myCurrentSampleStates.TryGetValue(threadId, out var sampleState))
        {
            myCurrentSampleStates.Add(threadId, sampleState = new CurrentSampleState());
        }

        return sampleState;
    }

    private SectionReadStatus ReadEvent(ulong timestampToRead)
    {
        EventId eventId;
        // Fills the call-stack slot only when it is empty. The stack is stamped with
        // TargetTimeStamp, the time of the event it was captured for, so ProcessCallStack can
        // match it to that thread's latest expand by equal timestamps. Any event other than a
        // stack walk throws.
        while (myLastParsedKernelCallStack == null && myKernelCallStacksReader.TryReadNextEvent())
        {
            var buffer = myKernelCallStacksReader.Buffer;
            eventId = buffer.EventId;
            if (eventId == EventId.StackWalkStack)
            {
                var tid       = buffer.SystemData.ThreadId;
                var tick      = buffer.StackWalk.TargetTimeStamp;
                var stackWalk = buffer.StackWalk.CallTreePtr;
                var callTree  = CallTreeNode.GetNodeIndex(stackWalk);
                ourLogger.Trace("StackWalk tick: {0}, tid: {1}, callTree: {2}", tick, tid, callTree);
                myLastParsedKernelCallStack = new EventWithTimestamp<CallStack>(new CallStack(tid, callTree), tick);
                break;
            }

            throw new ArgumentOutOfRangeException();
        }

        // Fills the perf-info slot; only the two profile-sample event ids are accepted, and
        // anything else throws.
        while (myLastParsedPerfInfo == null && myKernelPerfInfoReader.TryReadNextEvent())
        {
            var buffer = myKernelPerfInfoReader.Buffer;
            var tid    = buffer.SystemData.ThreadId;
            var tick   = buffer.SystemData.Tick;
            eventId = buffer.EventId;
            switch (eventId)
            {
                case EventId.PerfInfoSampleProf48V1:
                case EventId.PerfInfoSampleProf49V2:
                    ourLogger.Trace("PerfInfo tick: {0}, tid: {1}", tick, tid);
                    myLastParsedPerfInfo = new EventWithTimestamp<PerfInfo>(new PerfInfo(tid), tick);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Fills the thread slot. The four context-switch layouts are reduced to one CSwitch and
        // ready events to ThreadReady. The listed process, thread and stack-walk events leave the
        // slot null, so the loop moves on to the next event; an unlisted id throws.
        while (myLastParsedThreadInfo == null && myKernelThreadReader.TryReadNextEvent())
        {
            var    buffer = myKernelThreadReader.Buffer;
            var    tick   = buffer.SystemData.Tick;
            var    id     = buffer.EventId;
            uint   newTid;
            switch (id)
            {
                case EventId.ThreadCSwitchId80V1:
                    var cswap80 = buffer.ThreadCSwitchId80V1;
                    ourLogger.Trace("ThreadCSwitchId80V1 tick: {0}, newTid: {1}, oldTid: {2} oldReason: {3}, oldState: {4}, coreId: {5}", tick, cswap80.NewThreadId, cswap80.OldThreadId, (EventCSwitch.Reason)cswap80.OldThreadWaitReason, (EventCSwitch.State)cswap80.OldThreadState, cswap80.CoreId);
                    myLastParsedThreadInfo = new EventWithTimestamp<ThreadsInfo>(new CSwitch(cswap80.CoreId, cswap80.NewThreadId, cswap80.OldThreadId, cswap80.OldThreadWaitReason, cswap80.OldThreadState), tick);
                    break;
                case EventId.ThreadCSwitchId81V2:
                    var cswap81 = buffer.ThreadCSwitchId81V2;
                    ourLogger.Trace("ThreadCSwitchId81V2 tick: {0}, newTid: {1}, oldTid: {2} oldReason: {3}, oldState: {4}, coreId: {5}", tick, cswap81.NewThreadId, cswap81.OldThreadId, (EventCSwitch.Reason)cswap81.OldThreadWaitReason, (EventCSwitch.State)cswap81.OldThreadState, cswap81.CoreId);
                    myLastParsedThreadInfo = new EventWithTimestamp<ThreadsInfo>(new CSwitch(cswap81.CoreId, cswap81.NewThreadId, cswap81.OldThreadId, cswap81.OldThreadWaitReason, cswap81.OldThreadState), tick);
                    break;
                case EventId.ThreadCSwitchId82V3:
                    var cswap82 = buffer.ThreadCSwitchId82V3;
                    ourLogger.Trace("ThreadCSwitchId82V3 tick: {0}, newTid: {1}, oldTid: {2} oldReason: {3}, oldState: {4}, coreId: {5}", tick, cswap82.NewThreadId, cswap82.OldThreadId, (EventCSwitch.Reason)cswap82.OldThreadWaitReason, (EventCSwitch.State)cswap82.OldThreadState, cswap82.CoreId);
                    myLastParsedThreadInfo = new EventWithTimestamp<ThreadsInfo>(new CSwitch(cswap82.CoreId, cswap82.NewThreadId, cswap82.OldThreadId, cswap82.OldThreadWaitReason, cswap82.OldThreadState), tick);
                    break;
                case EventId.ThreadCSwitchId83V4:
                    var cswap83 = buffer.ThreadCSwitchId83V4;
                    ourLogger.Trace("ThreadCSwitchId83V4 tick: {0}, newTid: {1}, oldTid: {2} oldReason: {3}, oldState: {4}, coreId: {5}", tick, cswap83.NewThreadId, cswap83.OldThreadId, (EventCSwitch.Reason)cswap83.OldThreadWaitReason, (EventCSwitch.State)cswap83.OldThreadState, cswap83.CoreId);
                    myLastParsedThreadInfo = new EventWithTimestamp<ThreadsInfo>(new CSwitch(cswap83.CoreId, cswap83.NewThreadId, cswap83.OldThreadId, cswap83.OldThreadWaitReason, cswap83.OldThreadState), tick);
                    break;
                case EventId.ThreadReadyThread84V2:
                    newTid = buffer.ThreadReadyThreadId84V2.TThreadId;
                    ourLogger.Trace("ThreadReadyThread tick: {0}, tid: {1}", tick, newTid);
                    myLastParsedThreadInfo = new EventWithTimestamp<ThreadsInfo>(new ThreadReady(newTid), tick);
                    break;
                case EventId.ProcStart65:
                case EventId.ThreadStart67V3:
                case EventId.ThreadEnd68V3:
                case EventId.KernelStackWalk69:
                case EventId.ThreadSetName70:
                case EventId.ThreadDCStart71V3:
                case EventId.ProcEnd66:
                case EventId.ThreadDCEnd72V3:
                case EventId.KernelStackWalk73:
                case EventId.KernelStackWalk74:
                case EventId.PMCRecordsDecoded75:
                case EventId.KernelStackWalk76:
                case EventId.PMCConfigDecoded77:
                case EventId.KernelStackWalk78:
                case EventId.SessionConfigDecoded79:
                    // skipping
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        // Merging needs a pending event from every stream. If any reader has nothing right now,
        // nothing is processed and NoEvents is returned, so a lagging stream holds back the
        // others.
        if (myLastParsedKernelCallStack != null && myLastParsedPerfInfo != null && myLastParsedThreadInfo != null)
        {
            // Picks the earliest pending timestamp. Example: perf 120, thread 110 and stack 110
            // give 110; if timestampToRead is 105, all three stay pending and NoEvents is
            // returned.
            var nextTimestamp = Math.Min(myLastParsedPerfInfo.Value.Timestamp, myLastParsedThreadInfo.Value.Timestamp);
            nextTimestamp = Math.Min(nextTimestamp, myLastParsedKernelCallStack.Value.Timestamp);
            if (nextTimestamp > timestampToRead) return SectionReadStatus.NoEvents;

            // Every stream whose pending event has the minimum timestamp is consumed in this call:
            // perf info first, then thread info, then the stack. At equal ticks the stack
            // therefore sees the state already moved to that tick and can attach to it. In the
            // example above, the thread event and the stack at 110 are processed while perf at 120
            // stays pending.
            if (nextTimestamp == myLastParsedPerfInfo.Value.Timestamp) ProcessPerfInfo(ref myLastParsedPerfInfo);
            if (nextTimestamp == myLastParsedThreadInfo.Value.Timestamp) ProcessThreadInfo(ref myLastParsedThreadInfo);
            if (nextTimestamp == myLastParsedKernelCallStack.Value.Timestamp) ProcessCallStack(ref myLastParsedKernelCallStack);
            return SectionReadStatus.MoreEvents;
        }

        return SectionReadStatus.NoEvents;
    }

    /// <summary>
    /// Holds either a context switch or a ready event, and each constructor sets exactly one field.
    /// The implicit conversions let CSwitch and ThreadReady values be wrapped directly into
    /// EventWithTimestamp&lt;ThreadsInfo&gt;; converting back throws InvalidOperationException if
    /// the other kind is stored.
    /// </summary>
    private readonly struct ThreadsInfo
    {
        public readonly CSwitch?      CSwitch;
        public readonly ThreadReady?  ThreadReady;
        public ThreadsInfo(CSwitch cSwitch)
        {
            ThreadReady = null;
            CSwitch     = cSwitch;
        }

        public ThreadsInfo(ThreadReady threadReady)
        {
            CSwitch     = null;
            ThreadReady = threadReady;
        }

        public static implicit operator ThreadsInfo(CSwitch       cSwitch)     => new(cSwitch);
        public static implicit operator ThreadsInfo(ThreadReady   threadReady) => new(threadReady);
        public static implicit operator CSwitch(ThreadsInfo       info) => info.CSwitch ?? throw new InvalidOperationException(nameof(CSwitch));
        public static implicit operator ThreadReady(ThreadsInfo   info) => info.ThreadReady ?? throw new InvalidOperationException(nameof(ThreadReady));
    }

    /// <summary>
    /// Turns one scheduling event into expands: a ready event marks the readied thread, and a
    /// context switch marks the outgoing thread by its old state and the incoming thread as
    /// started. The slot is cleared first so the next ReadEvent reads a fresh thread event.
    /// </summary>
    private void ProcessThreadInfo(ref EventWithTimestamp<ThreadsInfo>? info)
    {
        var (threadInfo, timestamp) = info.Value;
        info = null;

        if (threadInfo.ThreadReady is {} threadReady)
        {
            var tid = (ThreadId)threadReady.ThreadId;
            AddExpand(tid, timestamp, CallStackSample.Expand.ThreadReady);
        }
        else if (threadInfo.CSwitch is {} threadSwitch)
        {
            var oldTid = (ThreadId)threadSwitch.OldThreadId;
            var newTid = (ThreadId)threadSwitch.NewThreadId;

            // A default id is treated as no thread and gets no expand.
            if (oldTid != default)
            {
                // Terminated maps to ThreadExit and Waiting to ThreadEnd; any other old state
                // counts as preemption.
                switch (threadSwitch.OldThreadState)
                {
                    case (byte)EventCSwitch.State.Terminated:
                        AddExpand(oldTid, timestamp, CallStackSample.Expand.ThreadExit);
                        break;
                    case (byte)EventCSwitch.State.Waiting:
                        AddExpand(oldTid, timestamp, CallStackSample.Expand.ThreadEnd);
                        break;
                    default:
                        if (oldTid != newTid) // Kernel can send a Switch to the same thread
                        {
                            AddExpand(oldTid, timestamp, CallStackSample.Expand.ThreadPreempt);
                        }

                        break;
                }
            }

            // The incoming thread's start is added after the outgoing thread's expand. When both
            // ids are equal and the old state is neither terminated nor waiting, this ThreadStart
            // is the only expand.
            if (newTid != default)
            {
                AddExpand(newTid, timestamp, CallStackSample.Expand.ThreadStart);
            }
        }
        else
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Attaches a stack walk to the thread's current interval when its target time equals the time
    /// of that thread's last expand; otherwise the stack is only counted as missing. The next
    /// AddExpand on the thread uses the attached id for the interval it closes and then clears it.
    /// </summary>
    private void ProcessCallStack(ref EventWithTimestamp<CallStack>? info)
    {
        var (callStack, timestamp) = info.Value;
        var state = GetOrCreateSampleState((ThreadId)callStack.ThreadId);

        // If the timestamps match, the callstack belongs to the current sample
        if (state.OriginalTimestamp == timestamp)
        {
            state.AttachedCallStack = callStack.CallTreeId;
            myStatistics.ReportCallStack(callStack.CallTreeId);
        }
        else
        {
            myStatistics.ReportMissingCallStack(callStack.CallTreeId);
        }

        info = null;
    }

    /// <summary>
    /// Each profiler sample tick becomes a PerfInfo expand on the sampled thread; it ends the
    /// current interval but leaves the thread state unchanged.
    /// </summary>
    private void ProcessPerfInfo(ref EventWithTimestamp<PerfInfo>? info)
    {
        var (perfInfo, timestamp) = info.Value;
        var tid = (ThreadId)perfInfo.ThreadId;

        AddExpand(tid, timestamp, CallStackSample.Expand.PerfInfo);

        info = null;
    }

    /// <summary>
    /// Closes the thread's open interval, which runs from the previous expand to this one, reports
    /// it, and then opens a new interval typed by expandType. The closed interval is reported with
    /// the thread state and call stack gathered for the previous expand, and how it is split
    /// depends on that previous expand's type. A thread's first expand only opens an interval,
    /// since IsValid is false until a timestamp has been stored.
    /// </summary>
    private void AddExpand(ThreadId threadId, ulong timestamp, CallStackSample.Expand expandType)
    {
        var                  needReportStack = false;
        var sampleState      = GetOrCreateSampleState(threadId);
        // Stages the new timestamp; throws if it is earlier than the last raw timestamp on this
        // thread.
        sampleState.SetNextTimestamp(timestamp);
        if (sampleState.IsValid())
        {
            switch (sampleState.ExpandType)
            {
                // The closing interval is split: a one-tick slice carries the attached stack, and
                // the rest carries the stack kept from an earlier expand. Example: a previous
                // expand at 100 and a new one at 150 give [100,101) and [101,150).
                case CallStackSample.Expand.None:
                case CallStackSample.Expand.Intersect:
                    var (insertedStartTs, insertedEndTs) = sampleState.InsertFakeRange();
                    ReportSample(insertedStartTs, insertedEndTs, threadId, sampleState.AttachedCallStack, sampleState.ThreadState);
                    ReportSample(sampleState.Timestamp, sampleState.AdjustNextTimestamp(), threadId, sampleState.PreviousCallStack, sampleState.ThreadState);
                    break;
                // A ready event does not set needReportStack, so PreviousCallStack keeps the older
                // stack.
                case CallStackSample.Expand.ThreadReady:
                    ReportSample(sampleState.Timestamp, sampleState.AdjustNextTimestamp(), threadId, sampleState.AttachedCallStack, sampleState.ThreadState);
                    break;
                // These expands remember their attached stack as PreviousCallStack for a later
                // split interval.
                case CallStackSample.Expand.PerfInfo:
                case CallStackSample.Expand.ThreadExit:
                case CallStackSample.Expand.ThreadPreempt:
                    ReportSample(sampleState.Timestamp, sampleState.AdjustNextTimestamp(), threadId, sampleState.AttachedCallStack, sampleState.ThreadState);
                    needReportStack = true;
                    break;
                // After a wait begins, a following ThreadStart does not report the waiting time
                // yet. Only a one-tick slice is reported, for the stack at the wait, and
                // PostponedWaitingTime marks where the wait begins. AdjustNextTimestamp is called
                // only to stage the offset that FinishNextTimestamp commits. Example: a wait at
                // 200 and a start at 300 give [200,201) now, and the wait starts at 201.
                case CallStackSample.Expand.ThreadEnd:
                    if (expandType == CallStackSample.Expand.ThreadStart)
                    {
                        var (start, end) = sampleState.InsertFakeRange();
                        ReportSample(start, end, threadId, sampleState.AttachedCallStack, sampleState.ThreadState);
                        sampleState.AdjustNextTimestamp();
                        sampleState.PostponedWaitingTime = sampleState.Timestamp;
                    }
                    else
                    {
                        ReportSample(sampleState.Timestamp, sampleState.AdjustNextTimestamp(), threadId, sampleState.AttachedCallStack, sampleState.ThreadState);
                    }
                    break;
                // When the start followed a wait, the postponed waiting interval is reported now,
                // from PostponedWaitingTime up to the start, with the stack attached to the start
                // event and Waiting state. The running interval from the start is reported next.
                // Continuing the example, a next expand at 350 gives [201,300) waiting and
                // [300,350) running.
                case CallStackSample.Expand.ThreadStart:
                    if (sampleState.PreviousExpandType == CallStackSample.Expand.ThreadEnd)
                    {
                        ReportSample(sampleState.PostponedWaitingTime, sampleState.Timestamp, threadId, sampleState.AttachedCallStack, V2.ThreadState.Waiting);
                    }
                    ReportSample(sampleState.Timestamp, sampleState.AdjustNextTimestamp(), threadId, sampleState.AttachedCallStack, sampleState.ThreadState);
                    needReportStack = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(expandType), expandType, null);
            }
        }

        // Sets up the new interval: the old type becomes PreviousExpandType, the staged timestamp
        // is committed, and the attached stack is reset until a matching stack walk arrives.
        sampleState.PreviousExpandType = sampleState.ExpandType;
        if (needReportStack)
        {
            sampleState.PreviousCallStack = sampleState.AttachedCallStack;
        }
        sampleState.ExpandType       = expandType;
        sampleState.FinishNextTimestamp();
        sampleState.AttachedCallStack = default;
        // The state set here describes the interval just opened, and it is what the next AddExpand
        // reports. A ready event only moves an Undefined or Waiting thread to Ready, so a running
        // thread stays Running; PerfInfo keeps the state.
        switch (expandType)
        {
            case CallStackSample.Expand.ThreadReady when sampleState.ThreadState is V2.ThreadState.Undefined or V2.ThreadState.Waiting:
                sampleState.ThreadState   = V2.ThreadState.Ready;
                break;
            case CallStackSample.Expand.ThreadReady:
            case CallStackSample.Expand.None:
            case CallStackSample.Expand.Intersect:
            case CallStackSample.Expand.PerfInfo:
                break;
            case CallStackSample.Expand.ThreadEnd:
                sampleState.ThreadState   = V2.ThreadState.Waiting;
                break;
            case CallStackSample.Expand.ThreadStart:
                sampleState.ThreadState   = V2.ThreadState.Running;
                break;
            case CallStackSample.Expand.ThreadExit:
                sampleState.ThreadState   = V2.ThreadState.Terminated;
                break;
            case CallStackSample.Expand.ThreadPreempt:
                sampleState.ThreadState   = V2.ThreadState.Ready;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(expandType), expandType, null);
        }
    }

    /// <summary>
    /// Per-thread cursor into the timeline. OriginalTimestamp is the raw time of the last expand,
    /// and the private added offset shifts it so that reported intervals stay strictly increasing
    /// even when raw ticks repeat. The next fields stage the incoming expand until
    /// FinishNextTimestamp commits it.
    /// </summary>
    private record CurrentSampleState
    {
        private         ulong                  myNextOriginalTimestamp;
        private         uint                   myNextAddedTime;
        private         uint                   myAddedTime;
        /// <summary>
        /// Type of the last expand, which decides how the interval it opened is split and reported.
        /// </summary>
        public          CallStackSample.Expand ExpandType;
        public          int                    AttachedCallStack;
        /// <summary>
        /// Stack used for the longer slice of an interval split after a None or Intersect expand.
        /// </summary>
        public          int                    PreviousCallStack;
        public          V2.ThreadState         ThreadState;
        /// <summary>
        /// Start of a wait whose report is deferred until the thread's ThreadStart interval is
        /// closed.
        /// </summary>
        public          ulong                  PostponedWaitingTime;
        public          CallStackSample.Expand PreviousExpandType;

        public ulong OriginalTimestamp { get; private set; }
        public ulong Timestamp => OriginalTimestamp + myAddedTime;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsValid()
        {
            // False until a nonzero raw timestamp has been committed, so a thread's first expand
            // reports nothing.
            return OriginalTimestamp != 0;
        }

        /// <summary>
        /// Returns the adjusted end for the closing interval. If the staged raw timestamp is not
        /// past the current adjusted one, an offset is staged to make it exactly one tick later:
        /// current 100 with offset 2 is 102, so raw next 101 gets offset 2 and end 103. Throws if
        /// nothing was staged, or if an offset was already staged.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ulong AdjustNextTimestamp()
        {
            if (myNextOriginalTimestamp == 0) throw new InvalidOperationException("The next timestamp wasn't set");
            if (myNextAddedTime         != 0) throw new InvalidOperationException("The time has already been ajusted");

            if (myNextOriginalTimestamp <= Timestamp)
            {
                myNextAddedTime = (uint)(Timestamp + 1 - myNextOriginalTimestamp);
                ourLogger.Trace("The next timestamp is need to be adjusted: LastTimestamp {0} + {1}, NextTimestamp: {2} + {3}", OriginalTimestamp, myAddedTime, myNextOriginalTimestamp, myNextAddedTime);
            }

            return myNextOriginalTimestamp + myNextAddedTime;
        }

        /// <summary>
        /// Reserves a one-tick slice at the current adjusted time and moves that time forward: 100
        /// with offset 0 returns (100,101) and leaves Timestamp at 101.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public (ulong StartTs, ulong EndTs) InsertFakeRange()
        {
            var start = Timestamp;
            myAddedTime++;
            var end = Timestamp;
            return (start, end);
        }

        /// <summary>
        /// Makes the staged raw time and offset current and clears the staging fields. It must
        /// follow SetNextTimestamp, otherwise the current time becomes zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FinishNextTimestamp()
        {
            OriginalTimestamp = myNextOriginalTimestamp;
            myAddedTime       = myNextAddedTime;
            myNextOriginalTimestamp = default;
            myNextAddedTime         = default;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetNextTimestamp(ulong timestamp)
        {
            // Order is checked against the raw time only, so equal raw ticks pass here and are
            // separated later by the offset.
            if (timestamp < OriginalTimestamp) throw new InvalidOperationException($"Invalid events order {timestamp} after {OriginalTimestamp} (delta: {OriginalTimestamp - timestamp})");

            myNextOriginalTimestamp = timestamp;
            myNextAddedTime         = default;
        }
    }

    /// <summary>
    /// Publishes one interval for a thread, with its call stack id and thread state, to
    /// OnSortedSampling subscribers.
    /// </summary>
    private void ReportSample(ulong startTime, ulong endTime, ThreadId threadId, int callStack, V2.ThreadState threadState)
    {
        myClrEvents.OnSortedSampling.Fire(new SamplingInfo(threadId, startTime, endTime, callStack, threadState));
    }
}
