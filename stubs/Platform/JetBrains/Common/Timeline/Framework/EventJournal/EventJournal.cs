// Stand-in for the vendor platform's EventJournal: a timeline kept in memory, from an origin, its
// times rounded to its resolution.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Common.Timeline.Framework.Interface.EventJournal;

namespace JetBrains.Common.Timeline.Framework.EventJournal
{
  public class EventJournal : IEventJournal
  {
    private readonly DateTime myOrigin;
    private readonly TimeSpan myResolution;
    private readonly List<Entry> myEntries = new List<Entry>();

    /// <param name="origin">The time of day of timestamp zero.</param>
    /// <param name="resolution">The unit the timestamps are rounded to.</param>
    /// <param name="initialCapacity">How many events to make room for at first.</param>
    /// <param name="threadSafe">Whether several threads use it (it always locks).</param>
    public EventJournal(DateTime origin, TimeSpan resolution, int initialCapacity, bool threadSafe)
    {
      myOrigin = origin;
      myResolution = resolution;
      myEntries.Capacity = initialCapacity;
    }

    public TimeSpan Now => GetTimestampFromDate(DateTime.Now);

    public DateTime GetDateFromTimestamp(TimeSpan timestamp) => myOrigin + timestamp;

    public TimeSpan GetTimestampFromDate(DateTime date) => TimeSpan.FromTicks((date - myOrigin).Ticks / myResolution.Ticks * myResolution.Ticks);

    /// <summary>The events of the kind, in the order they were registered; End is null while one runs.</summary>
    public IReadOnlyList<(EventValue Value, TimeSpan Start, TimeSpan? End)> GetEvents(EventKind kind)
    {
      lock (myEntries)
        return myEntries.Where(e => e.Kind == kind).Select(e => (e.Value, e.Start, e.End)).ToList();
    }

    public void Register(EventKind kind, EventValue value, TimeSpan start, TimeSpan end)
    {
      lock (myEntries) myEntries.Add(new Entry(kind, value, start, end));
    }

    public void Register(EventKind kind, EventValue value, DateTime start, DateTime end) =>
      Register(kind, value, GetTimestampFromDate(start), GetTimestampFromDate(end));

    public void Register(EventKind kind, EventValue value, DateTime start)
    {
      lock (myEntries) myEntries.Add(new Entry(kind, value, GetTimestampFromDate(start), null));
    }

    public void StopRunning(EventKind kind, EventValue value, DateTime start, DateTime end)
    {
      var from = GetTimestampFromDate(start);
      lock (myEntries)
      {
        var index = myEntries.FindIndex(e => e.Kind == kind && e.Value == value && e.Start == from && e.End == null);
        if (index >= 0) myEntries[index] = myEntries[index] with { End = GetTimestampFromDate(end) };
      }
    }

    public void Remove(EventKind kind, EventValue value, DateTime start, DateTime? end, bool includeRunning)
    {
      var from = GetTimestampFromDate(start);
      var to = end.HasValue ? GetTimestampFromDate(end.Value) : (TimeSpan?)null;
      lock (myEntries)
        myEntries.RemoveAll(e => e.Kind == kind && e.Value == value && e.Start == from && (e.End == to || includeRunning && e.End == null));
    }

    private sealed record Entry(EventKind Kind, EventValue Value, TimeSpan Start, TimeSpan? End);
  }
}
