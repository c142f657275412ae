/*
 * Reorders CLR, SQL, ASP and debugger events from one event source by timestamp before passing
 * them on to a target with the same event signals. Each incoming event is copied, wrapped in a
 * pooled delayed event and buffered in a map sorted by timestamp. EventPipe sequence points mark
 * how far the buffer may be flushed. When an event arrives past the oldest sequence point,
 * everything up to that point is fired in ascending order. Rundown completion flushes part of the
 * buffer, and the end of the stream flushes all of it.
 */
using System;
using System.Collections.Generic;
using DPA.Core.DataCollector.Dal.Asp;
using DPA.Core.DataCollector.Dal.Clr;
using DPA.Core.DataCollector.Dal.Debugger;
using DPA.Core.DataCollector.Dal.Sql;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Logging;

namespace DPA.Core.Session.Impl
{
  [UsedImplicitly]
public class ClrEventsArranger
{
    /// <summary>
    /// Timestamp of the last event fired. It is checked so the output never goes backwards and is
    /// reset to 0 after rundown.
    /// </summary>
    private ulong myLastTimestamp;
    /// <summary>
    /// Pending sequence points in arrival order. Each batch flush that runs while this queue is
    /// non-empty removes exactly one point.
    /// </summary>
    private readonly Queue<ulong> mySequencePoints = new Queue<ulong>();
    /// <summary>
    /// Buffered events keyed by timestamp. Events that share a timestamp keep their arrival order
    /// inside the list for that key.
    /// </summary>
    private readonly SortedDictionary<ulong, FrugalLocalList<IFireable>> myCurrentBatch = new SortedDictionary<ulong, FrugalLocalList<IFireable>>();

    private static readonly ILogger ourLogger = Logger.GetLogger<ClrEventsArranger>();
    /// <summary>
    /// Received and processed counters. They must match once the stream ends, which the assertion
    /// in OnStreamingFinished checks.
    /// </summary>
    private ulong myEventsReceived;
    private ulong myEventsProcessed;

    /// <summary>
    /// The target's EventsFinished signal. It is fired only after the whole buffer has been
    /// flushed.
    /// </summary>
    private ISimpleSignal StreamingFinished { get; }

    public ClrEventsArranger(
        Lifetime lifetime,
        IClrEvents eventsTarget,
        ISimpleSignal rundownFinished,
        ISignal<ulong> onEventPipeSequencePoint,
        IClrEvents rowEventsSource)
    {
        // Lifecycle signals: rundown end, sequence points and source stream end drive the
        // flushing. Event signals below only fill the buffer.
        rundownFinished.Advise(lifetime, OnRundownFinished);
        onEventPipeSequencePoint.Advise(lifetime, OnEventPipeSequencePoint);
        rowEventsSource.EventsFinished.Advise(lifetime, OnStreamingFinished);
        // Each block below links one source signal to the matching target signal through an
        // EventGroup. A copy of the event is buffered rather than the received object.
        StreamingFinished = eventsTarget.EventsFinished;

        {
            var group = new EventGroup<ModuleLoad>(
                eventsTarget.OnModuleLoad, (a) => new DelayedEvent<ModuleLoad>(a));
            rowEventsSource.OnModuleLoad.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<MethodLoad>(
                eventsTarget.OnMethodLoad, (a) => new DelayedEvent<MethodLoad>(a));
            rowEventsSource.OnMethodLoad.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<MethodOffsets>(
                eventsTarget.OnMethodOffsets, (a) => new DelayedEvent<MethodOffsets>(a));
            rowEventsSource.OnMethodOffsets.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<CommandExecuted>(
                eventsTarget.OnCommandExecuted, (a) => new DelayedEvent<CommandExecuted>(a));
            rowEventsSource.OnCommandExecuted.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<ConnectionClosed>(
                eventsTarget.OnConnectionClosed, (a) => new DelayedEvent<ConnectionClosed>(a));
            rowEventsSource.OnConnectionClosed.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<CommandDataReaderDisposing>(
                eventsTarget.OnCommandDataReaderDisposing, (a) => new DelayedEvent<CommandDataReaderDisposing>(a));
            rowEventsSource.OnCommandDataReaderDisposing.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            // Compound events take a pooled copy from AllocatePooledCopy and use
            // DisposableDelayedEvent, so the copy is disposed right after the target signal fires.
            // The other kinds use Clone and are not disposed.
            var group = new EventGroup<CompoundAllocationTick>(
                eventsTarget.OnCompoundAllocationTick, (a) => new DisposableDelayedEvent<CompoundAllocationTick>(a));
            rowEventsSource.OnCompoundAllocationTick.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.AllocatePooledCopy())));
        }

        {
            var group = new EventGroup<CompoundCommandExecuting>(
                eventsTarget.OnCompoundCommandExecuting, (a) => new DisposableDelayedEvent<CompoundCommandExecuting>(a));
            rowEventsSource.OnCompoundCommandExecuting.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.AllocatePooledCopy())));
        }

        {
            var group = new EventGroup<CompoundConnectionOpened>(
                eventsTarget.OnCompoundConnectionOpened, (a) => new DisposableDelayedEvent<CompoundConnectionOpened>(a));
            rowEventsSource.OnCompoundConnectionOpened.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.AllocatePooledCopy())));
        }

        {
            var group = new EventGroup<AspBeforeEvent>(
                eventsTarget.OnAspBeforeEvent, (a) => new DelayedEvent<AspBeforeEvent>(a));
            rowEventsSource.OnAspBeforeEvent.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<AfterControllerActionMethod>(
                eventsTarget.OnAfterControllerActionMethod, (a) => new DelayedEvent<AfterControllerActionMethod>(a));
            rowEventsSource.OnAfterControllerActionMethod.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<AfterHandlerMethod>(
                eventsTarget.OnAfterHandlerMethod, (a) => new DelayedEvent<AfterHandlerMethod>(a));
            rowEventsSource.OnAfterHandlerMethod.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<AfterViewComponent>(
                eventsTarget.OnAfterViewComponent, (a) => new DelayedEvent<AfterViewComponent>(a));
            rowEventsSource.OnAfterViewComponent.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<DebuggerBreak>(
                eventsTarget.OnDebuggerBreak, (a) => new DelayedEvent<DebuggerBreak>(a));
            rowEventsSource.OnDebuggerBreak.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }

        {
            var group = new EventGroup<DebuggerContinue>(
                eventsTarget.OnDebuggerContinue, (a) => new DelayedEvent<DebuggerContinue>(a));
            rowEventsSource.OnDebuggerContinue.AdviseWithTimestamp(
                lifetime,
                (a) => OnEvent(a.Timestamp, group.Allocate(a.Event.Clone())));
        }
    }

    /// <summary>
    /// Fires one buffered event and counts it. Timestamps must not decrease, and equal timestamps
    /// are allowed.
    /// </summary>
    private void ProcessEvent(ulong currentTimestamp, IFireable fire)
    {
        // If an event at 90 comes after one at 100, processing stops with this exception. The
        // exception carries both values as data.
        if (myLastTimestamp > currentTimestamp)
            throw new ApplicationException("Invalid tick sequence")
                .AddDataUnsafe("previousTimestamp", myLastTimestamp).AddDataUnsafe("currentTimestamp", currentTimestamp);

        myLastTimestamp = currentTimestamp;
        fire.Fire(currentTimestamp);
        myEventsProcessed++;
    }

    /// <summary>
    /// With no sequence points, fires and clears the whole buffer. Otherwise it fires only entries
    /// with timestamps at or below the oldest sequence point, then drops that point.
    /// </summary>
    private void ProcessCurrentBatch()
    {
        if (mySequencePoints.IsEmpty())
        {
            // process all
            foreach (var kvp in myCurrentBatch)
            {
                var setForCurrentTime = kvp.Value;
                foreach (var fire in setForCurrentTime)
                {
                    ProcessEvent(kvp.Key, fire);
                }
            }

            myCurrentBatch.Clear();
        }
        else
        {
            // Keys are collected and removed after the loop, because the SortedDictionary cannot
            // be changed while it is being enumerated.
            var toRemove = new List<ulong>(myCurrentBatch.Count);
            foreach (var kvp in myCurrentBatch)
            {
                // Example with sequence points [100, 200] and buffered keys 50, 120 and 150. Only
                // 50 fires here, 100 is dequeued, and 120 and 150 stay buffered.
                if (kvp.Key > mySequencePoints.Peek())
                    break;

                var setForCurrentTime = kvp.Value;
                foreach (var fire in setForCurrentTime)
                {
                    ProcessEvent(kvp.Key, fire);
                }

                toRemove.Add(kvp.Key);
            }

            // The point is dequeued even when no entry was at or below it. This guarantees that
            // every call makes progress.
            mySequencePoints.Dequeue();
            foreach (var ts in toRemove)
            {
                myCurrentBatch.Remove(ts);
            }
        }
    }

    /// <summary>
    /// Flushes once: the whole buffer if no sequence points are pending, otherwise only up to the
    /// oldest one.
    /// </summary>
    private void OnRundownFinished()
    {
        ProcessCurrentBatch();
        // After this reset, the next fired event passes the ordering check whatever its timestamp
        // is.
        myLastTimestamp = 0;
    }

    private void OnEventPipeSequencePoint(ulong sequencePoint)
    {
        mySequencePoints.Enqueue(sequencePoint);
    }

    /// <summary>
    /// Flushes all remaining events before reporting the end to the target.
    /// </summary>
    private void OnStreamingFinished()
    {
        // The loop ends because each pass either removes one sequence point or clears the buffer.
        // Once the queue is empty, the next pass fires everything.
        while (myCurrentBatch.Count != 0)
        {
            ProcessCurrentBatch();
        }

        ourLogger.Info($"{myEventsReceived} events received, {myEventsProcessed} events processed");
        // Fails if some received event was never fired.
        Assertion.Assert(myEventsProcessed == myEventsReceived, $"{myEventsProcessed} == {myEventsReceived}");
        StreamingFinished.Fire();
    }

    /// <summary>
    /// Buffers an event. An event past the oldest sequence point first triggers one flush, which
    /// handles that single point only.
    /// </summary>
    private void OnEvent(ulong timestamp, IFireable fire)
    {
        // Example with the oldest point at 100: an event at 130 flushes entries with timestamps up
        // to 100 before it is buffered. An event at 100 itself does not trigger a flush.
        if (!mySequencePoints.IsEmpty() && timestamp > mySequencePoints.Peek())
            ProcessCurrentBatch();

        if (myCurrentBatch.TryGetValue(timestamp, out var setForCurrentTime))
        {
            setForCurrentTime.Add(fire);
            // The updated list is stored back under its key. If the list is a value type, Add
            // changed only the local copy.
            myCurrentBatch[timestamp] = setForCurrentTime;
        }
        else
        {
            myCurrentBatch.Add(timestamp, FrugalLocalList<IFireable>.Of(fire));
        }

        myEventsReceived++;
    }


    /// <summary>
    /// A buffered event that can be fired later at its timestamp.
    /// </summary>
    private interface IFireable
    {
        void Fire(ulong timestamp);
    }

    private interface IDelayedEvent<T> : IFireable
    {
        T Data { get; set; }
    }

    /// <summary>
    /// Pairs one target signal with a pool of delayed-event wrappers for one event type.
    /// </summary>
    private class EventGroup<T>
    {
        public readonly ISignalWithTimestamp<T> Signal;
        private readonly ObjectPool<IDelayedEvent<T>> myPool;

        public EventGroup(
            ISignalWithTimestamp<T> signal,
            Func<EventGroup<T>, IDelayedEvent<T>> factory)
        {
            Signal = signal;
            // The factory receives this group, so each wrapper knows which signal to fire and
            // which pool to return to.
            myPool = new ObjectPool<IDelayedEvent<T>>(() => factory(this));
        }

        public IDelayedEvent<T> Allocate(T t)
        {
            var e = myPool.GetObject();
            e.Data = t;
            return e;
        }

        /// <summary>
        /// Forwards the data with its timestamp to the target, then returns the wrapper to the pool
        /// for reuse by Allocate.
        /// </summary>
        public void Fire(ulong timestamp, IDelayedEvent<T> delayedEvent)
        {
            Signal.Fire(timestamp, delayedEvent.Data);
            myPool.ReturnObject(delayedEvent);
        }
    }

    /// <summary>
    /// Basic wrapper: firing hands itself to its group.
    /// </summary>
    private class DelayedEvent<T> : IDelayedEvent<T>
    {
        public DelayedEvent(EventGroup<T> group)
        {
            Group = group;
        }

        public T Data { get; set; }

        private EventGroup<T> Group { get; }

        public void Fire(ulong timestamp)
        {
            Group.Fire(timestamp, this);
        }
    }

    /// <summary>
    /// Wrapper for disposable pooled copies. It redeclares IFireable, so calls made through that
    /// interface, as in ProcessEvent, go to the explicit method below.
    /// </summary>
    private class DisposableDelayedEvent<T> : DelayedEvent<T>, IFireable where T : IDisposable
    {
        public DisposableDelayedEvent(EventGroup<T> group) : base(group)
        {
        }

        /// <summary>
        /// Runs the base firing, which signals the target and returns the wrapper to the pool, then
        /// disposes the data copy.
        /// </summary>
        void IFireable.Fire(ulong timestamp)
        {
            Fire(timestamp);
            Data.Dispose();
        }
    }
}
}
