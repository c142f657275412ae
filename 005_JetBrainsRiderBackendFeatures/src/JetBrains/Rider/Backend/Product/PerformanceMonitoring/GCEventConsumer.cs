/*
 * Turns CLR garbage-collection runtime events into per-collection records and heap-size snapshots,
 * and passes them to a GCLogger. ConsumeEvent dispatches by event id. Heap-stats events are
 * forwarded at once. Start events are kept in a 64-slot ring buffer, and each end event is matched
 * against the buffered starts by generation and collection number to compute a duration. The
 * buffer is shared between the start and end handlers and guarded by a lock on itself. Events with
 * a default timestamp are dropped before any work is done.
 */
using System;
using System.Diagnostics.Tracing;
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Product.PerformanceMonitoring
{
    internal class GCEventConsumer : IRuntimeEventConsumer
    {
        /// <summary>
        /// Holds the 64 most recent starts; once it is full, each Add overwrites the oldest, so an
        /// end whose start was pushed out or never seen produces no report.
        /// </summary>
        private readonly CircularBuffer<GarbageCollectionStartEvent> myStartEvents = new CircularBuffer<GarbageCollectionStartEvent>(64);
        private readonly GCLogger myGCLogger;

        public GCEventConsumer(GCLogger gcLogger)
        {
            myGCLogger = gcLogger;
        }

        public void OnGCHeapStats(EventWrittenEventArgs @event)
        {
            // A default DateTime means there is no usable timestamp, so the event is dropped
            // rather than reported with a meaningless time.
            var timestamp = @event.GetTimestamp();
            if (timestamp == default)
                return;

            // The five generation-size fields are read in order into one array, and HeapStats sums
            // them to get the managed heap size.
            var heapStats = new HeapStats(timestamp, new[]
                                                     {
                                                         (long)@event.GetFieldValue<ulong>("GenerationSize0"),
                                                         (long)@event.GetFieldValue<ulong>("GenerationSize1"),
                                                         (long)@event.GetFieldValue<ulong>("GenerationSize2"),
                                                         (long)@event.GetFieldValue<ulong>("GenerationSize3"),
                                                         (long)@event.GetFieldValue<ulong>("GenerationSize4"),
                                                     });

            myGCLogger.OnHeapStats(heapStats);
        }

        public void OnGCStart(EventWrittenEventArgs @event)
        {
            var timestamp = @event.GetTimestamp();
            if (timestamp == default)
                return;

            // Count becomes the collection Number and Depth becomes the Generation; OnGCEnd reads
            // the same two fields so that Correspond can compare the pair.
            var startEvent = new GarbageCollectionStartEvent(
                timestamp,
                (int)@event.GetFieldValue<uint>("Count"),
                (int)@event.GetFieldValue<uint>("Depth"),
                (GarbageCollectionType)(int)@event.GetFieldValue<uint>("Type"),
                (GarbageCollectionReason)(int)@event.GetFieldValue<uint>("Reason")
            );

            // The lock serializes Add against the reverse scan in OnGCEnd, because the ring buffer
            // has no synchronization of its own.
            lock (myStartEvents)
                myStartEvents.Add(startEvent);
        }

        public void OnGCEnd(EventWrittenEventArgs @event)
        {
            var timestamp = @event.GetTimestamp();
            if (timestamp == default)
                return;

            var endEvent = new GarbageCollectionEndEvent(timestamp,
                                                         (int)@event.GetFieldValue<uint>("Count"),
                                                         (int)@event.GetFieldValue<uint>("Depth"));

            // Neither ETW nor EventPipe guarantee the absence of reordering of events.
            // Also, we can disable events in the middle of GC.
            // So matching GCStart and GCEnd is a bit tricky.
            lock (myStartEvents)
            {
                // Walks from newest to oldest and reports every buffered start whose generation
                // and number equal the end's; starts are not removed, and a start whose end never
                // arrives simply ages out of the buffer.
                foreach (var startEvent in myStartEvents.EnumerateReverse())
                {
                    if (Correspond(startEvent, endEvent))
                    {
                        ReportCollectionInfo(startEvent, endEvent);
                    }
                }
            }
        }

        private void ReportCollectionInfo(GarbageCollectionStartEvent start, in GarbageCollectionEndEvent end)
        {
            // Example: a start at 10:00:00.100 UTC and an end at 10:00:00.350 UTC give a 250 ms
            // duration; only the start time is converted to local time for the record.
            var gcInfo = new GarbageCollectionInfo(new DateTimeOffset(start.Timestamp.ToLocalTime()), // CLR writes events of kind UTC
                                                   end.Timestamp - start.Timestamp,  
                                                   start.Generation, 
                                                   start.Number,
                                                   start.Type,
                                                   start.Reason);

            myGCLogger.OnGC(gcInfo);
        }

        /// <summary>
        /// Timestamps are not compared, so matching rests only on the generation and number pair.
        /// </summary>
        private static bool Correspond(GarbageCollectionStartEvent start, in GarbageCollectionEndEvent end)
            => start.Generation == end.Generation && start.Number == end.Number;
        
        public EventLevel EventLevel => EventLevel.Informational;

        /// <summary>
        /// Subscribes only to the GC keyword, at Informational level.
        /// </summary>
        public EventKeywords EventKeywords => (EventKeywords)GCEvents.GC;

        public void ConsumeEvent(EventWrittenEventArgs eventArgs)
        {
            // Event ids other than the three handled below are ignored.
            switch ((GCEvents)eventArgs.EventId)
            {
                case GCEvents.GCStart:
                    OnGCStart(eventArgs);
                    break;

                case GCEvents.GCEnd:
                    OnGCEnd(eventArgs);
                    break;

                case GCEvents.GCHeapStats:
                    OnGCHeapStats(eventArgs);
                    break;
            }
        }

        /// <summary>
        /// Fixed-capacity ring buffer. myCurrentIndex is the next slot to write, and Count grows to
        /// Capacity and then stays there, so logical index 0 is always the oldest item retained.
        /// </summary>
        private class CircularBuffer<T> : IEnumerable<T>
        {
            private readonly T[] myItems;
            private int myCurrentIndex;

            public CircularBuffer(int capacity)
            {
                if (capacity <= 0)
                    throw new ArgumentOutOfRangeException(nameof(capacity));

                myItems = new T[capacity];
            }

            public T First => Count == 0 ? throw new InvalidOperationException("Buffer does not contain any elements.") : myItems[TransformIndex(0)];

            public T Last => Count == 0 ? throw new InvalidOperationException("Buffer does not contain any elements.") : myItems[TransformIndex(Count - 1)];

            public int Count { get; private set; }

            public int Capacity => myItems.Length;

            public bool IsFull => Count == Capacity;

            public void Add(T item)
            {
                // When the buffer is full, the slot myCurrentIndex points to holds the oldest
                // item, so the write replaces exactly that one.
                myItems[myCurrentIndex] = item;

                myCurrentIndex++;
                myCurrentIndex %= myItems.Length;

                if (Count < myItems.Length)
                    Count++;
            }

            public void Clear()
            {
                // Array slots are left as they are; resetting Count makes them unreachable through
                // the enumerators and through First and Last.
                Count = 0;
                myCurrentIndex = 0;
            }

            public IEnumerator<T> GetEnumerator()
            {
                for (int index = 0; index < Count; index++)
                    yield return myItems[TransformIndex(index)];
            }

            public IEnumerable<T> EnumerateReverse()
            {
                for (int index = Count - 1; index >= 0; index--)
                    yield return myItems[TransformIndex(index)];
            }

            private int TransformIndex(int index)
            {
                // Maps a logical index to an array slot; adding Length keeps the left operand
                // non-negative before the %. Example with capacity 64 after 70 adds:
                // myCurrentIndex is 6 and Count is 64, so index 0 maps to slot 6 (oldest) and
                // index 63 maps to slot 5 (newest).
                return (myCurrentIndex - Count + index + myItems.Length) % myItems.Length;
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        private class GarbageCollectionStartEvent
        {
            public GarbageCollectionStartEvent(DateTime timestamp, int number, int generation, GarbageCollectionType type, GarbageCollectionReason reason)
            {
                Timestamp = timestamp;
                Number = number;
                Generation = generation;
                Type = type;
                Reason = reason;
            }

            public DateTime Timestamp { get; }
            public int Number { get; }
            public int Generation { get; }
            public GarbageCollectionType Type { get; }
            public GarbageCollectionReason Reason { get; }
        }

        /// <summary>
        /// A readonly ref struct lives only on the stack and cannot be held in a class field, so
        /// end events are never buffered; it is passed by in to avoid copies.
        /// </summary>
        private readonly ref struct GarbageCollectionEndEvent
        {
            public GarbageCollectionEndEvent(DateTime timestamp, int number, int generation)
            {
                Timestamp = timestamp;
                Number = number;
                Generation = generation;
            }

            public DateTime Timestamp { get; }
            public int Number { get; }
            public int Generation { get; }
        }
    }
}
