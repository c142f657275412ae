// Stand-in for the vendor platform's EventLogGroup: a named, versioned group of feature-usage
// events, logged to the feature-usage logger (none: they go nowhere).
using System.Collections.Generic;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public class EventLogGroup
  {
    private readonly FeatureUsageLogger myLogger;

    public EventLogGroup(string id, string name, int groupVersion, FeatureUsageLogger featureUsageLogger)
    {
      Id = id;
      Description = name;
      Version = groupVersion;
      myLogger = featureUsageLogger;
    }

    public string Id { get; }
    public string Description { get; }
    public int Version { get; }

    /// <summary>
    /// This stub drops the description and records nothing in the group, unlike the platform's
    /// group, which keeps each event it registers.
    /// </summary>
    public EventId RegisterEvent(string eventId, string description) => new EventId(this, eventId);
    public EventId1<T> RegisterEvent<T>(string eventId, string description, EventField<T> field) => new EventId1<T>(this, eventId, field);
    public EventId2<T1, T2> RegisterEvent<T1, T2>(string eventId, string description, EventField<T1> field1, EventField<T2> field2) =>
      new EventId2<T1, T2>(this, eventId, field1, field2);
    public EventId3<T1, T2, T3> RegisterEvent<T1, T2, T3>(string eventId, string description, EventField<T1> field1, EventField<T2> field2, EventField<T3> field3) =>
      new EventId3<T1, T2, T3>(this, eventId, field1, field2, field3);

    public VarargEventId RegisterVarargEvent(string eventId, string description, params EventField[] fields) => new VarargEventId(this, eventId);

    internal void Log(string eventId, IReadOnlyDictionary<string, object> data) => myLogger?.Log(Id, Version, eventId, data);
  }
}
