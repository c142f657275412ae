// Stand-in for the vendor platform's IEventJournal: a timeline of events, each a kind, a value and
// a span of time from the timeline's origin (or a span still running).
using System;

namespace JetBrains.Common.Timeline.Framework.Interface.EventJournal
{
  public interface IEventJournal
  {
    /// <summary>The time since the origin, now.</summary>
    TimeSpan Now { get; }

    DateTime GetDateFromTimestamp(TimeSpan timestamp);
    TimeSpan GetTimestampFromDate(DateTime date);

    void Register(EventKind kind, EventValue value, TimeSpan start, TimeSpan end);
    void Register(EventKind kind, EventValue value, DateTime start, DateTime end);

    /// <summary>An event that has begun and runs until it is stopped.</summary>
    void Register(EventKind kind, EventValue value, DateTime start);

    void StopRunning(EventKind kind, EventValue value, DateTime start, DateTime end);

    /// <summary>Removes the event; a running one too when asked.</summary>
    void Remove(EventKind kind, EventValue value, DateTime start, DateTime? end, bool includeRunning);
  }
}
