using System;
using System.Collections.Generic;
using System.Linq;

namespace DPA.Monitoring.Services.EventHandlers.GcPressure
{
  /// <summary>
  /// The bytes allocated per type in buckets of time over a window back from now, to name the type
  /// that allocated most while the process was under GC pressure. While an issue is open nothing
  /// is dropped, so its whole span stays counted.
  /// </summary>
  public class AllocationCounters
  {
    private readonly TimeSpan myWindow;
    private readonly TimeSpan myBucket;
    private readonly DateTime myOrigin;
    private readonly SortedDictionary<long, Dictionary<ulong, (string TypeName, long Amount)>> myBuckets = new SortedDictionary<long, Dictionary<ulong, (string, long)>>();

    public AllocationCounters(DateTime now, TimeSpan window, TimeSpan bucket)
    {
      myOrigin = now;
      myWindow = window;
      myBucket = bucket;
    }

    public bool IsIssue { get; set; }

    public void AddAllocation(DateTime now, DateTime time, ulong typeId, string typeName, long amount)
    {
      var types = GetBucket(time);
      types[typeId] = types.TryGetValue(typeId, out var known) ? (typeName, known.Item2 + amount) : (typeName, amount);
      if (!IsIssue) DropBefore(now - myWindow);
    }

    /// <summary>The type with the most bytes allocated from start to end (the whole buckets they touch).</summary>
    public AllocationTypeInfo GetMaxAllocation(DateTime now, DateTime start, DateTime end)
    {
      var totals = new Dictionary<ulong, (string TypeName, long Amount)>();
      foreach (var (bucket, types) in myBuckets)
      {
        if (bucket < BucketOf(start) || bucket > BucketOf(end)) continue;
        foreach (var (typeId, (typeName, amount)) in types)
          totals[typeId] = totals.TryGetValue(typeId, out var known) ? (typeName, known.Amount + amount) : (typeName, amount);
      }
      DropBefore(now - myWindow);
      if (totals.Count == 0) return new AllocationTypeInfo(string.Empty, string.Empty, string.Empty);
      var fqn = totals.Values.OrderByDescending(x => x.Amount).First().TypeName ?? string.Empty;
      var dot = fqn.LastIndexOf('.');
      return new AllocationTypeInfo(fqn, dot < 0 ? fqn : fqn.Substring(dot + 1), dot < 0 ? string.Empty : fqn.Substring(0, dot));
    }

    private long BucketOf(DateTime time) => (time - myOrigin).Ticks / myBucket.Ticks;

    private Dictionary<ulong, (string, long)> GetBucket(DateTime time)
    {
      var key = BucketOf(time);
      if (!myBuckets.TryGetValue(key, out var types)) myBuckets[key] = types = new Dictionary<ulong, (string, long)>();
      return types;
    }

    private void DropBefore(DateTime time)
    {
      var limit = BucketOf(time);
      foreach (var key in myBuckets.Keys.TakeWhile(k => k < limit).ToList()) myBuckets.Remove(key);
    }
  }
}
