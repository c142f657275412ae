/*
 * Turns a snapshot's event log into a time-ordered list of timeline events and, on request, into
 * counted groups. GetEvents matches the requested type names against a fixed table. For each
 * matched type that the log holds, it builds a detail extractor, and CollectEventsOfType then
 * walks every thread's logs, turning event ranges into nanosecond offsets from the start of the
 * log range. The combined list is sorted by start, optionally grouped, and capped by the query
 * limits. Without log storage, every query returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Common.Timeline.EventLog.Interface;
using JetBrains.Common.Timeline.EventLog.Interface.Reader;
using JetBrains.Common.Util;
using JetBrains.Common.Util.Transforms;
using JetBrains.Common.Util.Units;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Features.Timeline.Threads;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents.Timeline {
  [SnapshotComponent(Instantiation.ExecutionContextScoped)]
  public class TimelineEventsProvider {
    private static readonly ILogger ourLogger = Logger.GetLogger<TimelineEventsProvider>();

    /// <summary>
    /// Each entry pairs a log event type with the short name used in results and in query matching.
    /// When the query names no types, this order is the collection order.
    /// </summary>
    private static readonly (KnownEventTypes type, string name)[] ourSupportedEventTypes = {
      (KnownEventTypes.ExceptionThrown, "Exception"),
      (KnownEventTypes.SqlCommand, "SqlCommand"),
      (KnownEventTypes.HttpRequest, "HttpRequest"),
      (KnownEventTypes.FileActivity, "FileIO"),
      (KnownEventTypes.JittingMethod, "Jitting"),
      (KnownEventTypes.DebugOutputString, "DebugOutput"),
      (KnownEventTypes.ContentionEnd, "Contention")
    };

    [CanBeNull]
    private readonly ILogStorage myLogStorage;
    [CanBeNull]
    private readonly IStringReader myStringReader;
    [CanBeNull]
    private readonly IThreadNameProvider myThreadNameProvider;
    [CanBeNull]
    private readonly TickTimeConverter myTimeConverter;

    public TimelineEventsProvider([CanBeNull] IDataContainer<ILogStorage> logStorageContainer = null,
                                  [CanBeNull] IStringReader stringReader = null,
                                  [CanBeNull] IThreadNameProvider threadNameProvider = null) {
      myLogStorage = logStorageContainer?.Data;
      myStringReader = stringReader;
      myThreadNameProvider = threadNameProvider;
      // The converter exists only when storage does, and GetEvents checks both before using them.
      myTimeConverter = myLogStorage != null ? new TickTimeConverter(myLogStorage.TicksPerSecond) : null;
    }

    [CanBeNull]
    public ITimelineEvents GetEvents(TimelineEventQuery query) {
      if (myLogStorage == null || myTimeConverter == null)
        return null;

      // A null query falls back to a default TimelineEventQuery, so its limits and grouping flag
      // come from that type's defaults.
      query ??= new TimelineEventQuery();

      var totalRange = myLogStorage.Range;
      // An empty log range yields null, not an empty result.
      if (totalRange.Length == 0)
        return null;

      var typesToQuery = ResolveEventTypes(query.EventTypes);
      var allEvents = new List<TimelineEventResult>();

      foreach (var (eventType, eventTypeName) in typesToQuery) {
        if (!myLogStorage.HasEvents(eventType))
          continue;

        var detailExtractor = CreateDetailExtractor(eventType);
        CollectEventsOfType(totalRange, eventType, eventTypeName, detailExtractor, allEvents);
      }

      // Events arrive grouped by type and thread, so this sort merges them into one timeline.
      // List.Sort is not stable, so events with equal starts may come out in any order.
      allEvents.Sort((a, b) => a.StartNs.CompareTo(b.StartNs));
      // Counted before the MaxEvents cap, so callers can tell how many events were dropped.
      var totalCount = allEvents.Count;

      List<ITimelineEventGroup> groups = null;
      if (query.GroupByKey) {
        groups = allEvents
          .GroupBy(new Func<TimelineEventResult, (string, string)>(e => {
            // The key is the first detail found in this fixed order, with long SQL and text values
            // cut to 80 characters. For example, two SqlCommand events whose command text shares
            // its first 80 characters land in one group. An event with none of these details is
            // keyed by its type name.
            var groupKey =
              e.Details.TryGetValue("Type", out var typeVal) ? typeVal :
              e.Details.TryGetValue("CommandText", out var cmdText) ? Truncate(cmdText, 80) :
              e.Details.TryGetValue("Url", out var url) ? url :
              e.Details.TryGetValue("FileName", out var fname) ? fname :
              e.Details.TryGetValue("Text", out var textVal) ? Truncate(textVal, 80) :
              e.EventType;
            // Including the event type keeps equal keys from different types apart. Only the key
            // string is kept in the result, so two groups may show the same Key.
            return (e.EventType, groupKey);
          }))
          .Select(new Func<IGrouping<(string, string), TimelineEventResult>, TimelineEventGroupResult>(g => {
            var first = g.First();
            // The sample comes from the group's earliest event, because the list was sorted before
            // grouping.
            var detail = first.Details.TryGetValue("Message", out var msgVal) ? Truncate(msgVal, 100) : null;
            return new TimelineEventGroupResult(g.Key.Item2, g.Count(), detail);
          }))
          .OrderByDescending(new Func<TimelineEventGroupResult, int>(g => g.Count))
          .Take(query.MaxGroups)
          .ToList<ITimelineEventGroup>();
      }

      // Keeps the earliest MaxEvents events. Both branches build a new list.
      var resultEvents = allEvents.Count > query.MaxEvents
        ? allEvents.Take(query.MaxEvents).Cast<ITimelineEvent>().ToList()
        : allEvents.Cast<ITimelineEvent>().ToList();

      return new TimelineEventsResult(
        totalCount,
        resultEvents,
        (IReadOnlyList<ITimelineEventGroup>)groups ?? new List<ITimelineEventGroup>()
      );
    }

    /// <summary>
    /// Appends to results rather than returning a list, so GetEvents can gather every type into one
    /// collection.
    /// </summary>
    private void CollectEventsOfType(ModelRange totalRange, KnownEventTypes eventType, string eventTypeName,
                                    Func<EventInfo, Dictionary<string, string>> detailExtractor,
                                    List<TimelineEventResult> results) {
      var threads = new List<ThreadId>(myLogStorage.Threads);
      // Adding the global thread only when it is missing lets events not tied to a thread be read,
      // without reading them twice.
      if (!threads.Contains(ThreadId.Global))
        threads.Add(ThreadId.Global);

      foreach (var thread in threads) {
        var threadName = GetThreadName(thread);
        foreach (var layerId in myLogStorage.GetLayerIds((int)eventType)) {
          var log = myLogStorage.GetLog(thread, layerId);
          if (log == null)
            continue;
          // A failure while reading one log is logged and skipped, so the other threads and layers
          // still contribute. Events already added from that log before the failure stay in
          // results.
          try {
            var events = log.TreeExplorer.GetEventsOfType(totalRange, (int)eventType);
            foreach (var evt in events) {
              var normalizedRange = evt.Range;
              // The offset is taken from the left end of the whole log range, so an event starting
              // exactly there gets StartNs 0. The converter is built from the storage's ticks per
              // second.
              var startNs = (long)myTimeConverter.ToNanoseconds((double)(normalizedRange.Left - totalRange.Left));
              var durationNs = (long)myTimeConverter.ToNanoseconds((double)normalizedRange.Length);
              // A type with no extractor still yields events, each with an empty details
              // dictionary.
              var details = detailExtractor?.Invoke(evt) ?? new Dictionary<string, string>();
              results.Add(new TimelineEventResult(eventTypeName, threadName, startNs, durationNs, details));
            }
          } catch (Exception e) {
            ourLogger.LogException(e);
          }
        }
      }
    }

    [CanBeNull]
    private Func<EventInfo, Dictionary<string, string>> CreateDetailExtractor(KnownEventTypes eventType) {
      // Exception events read two string properties through accessors. If either accessor cannot
      // be created, the type gets no extractor at all.
      if (eventType == KnownEventTypes.ExceptionThrown) {
        var typeAccessor = myLogStorage.CreateStringPropertyAccessor((int)eventType, 11);
        var msgAccessor = myLogStorage.CreateStringPropertyAccessor((int)eventType, 12);
        if (typeAccessor == null || msgAccessor == null)
          return null;
        return new Func<EventInfo, Dictionary<string, string>>(evt => {
          var details = new Dictionary<string, string>();
          var typeId = typeAccessor(evt.Values);
          var msgId = msgAccessor(evt.Values);
          // Without a string reader, each exception event gets an empty dictionary. With one, Type
          // and Message are always present, possibly empty.
          if (myStringReader != null) {
            details["Type"] = myStringReader[typeId] ?? "";
            details["Message"] = myStringReader[msgId] ?? "";
          }
          return details;
        });
      }

      // Every other supported type uses the generic extractor.
      return CreateGenericStringExtractor(eventType);
    }

    [CanBeNull]
    private Func<EventInfo, Dictionary<string, string>> CreateGenericStringExtractor(KnownEventTypes eventType) {
      // Returns null when there is no descriptor, no string reader, or no SMAP properties, which
      // leaves details empty for that type.
      var descriptor = myLogStorage.GetEvent((int)eventType);
      if (descriptor == null || myStringReader == null)
        return null;

      var stringProps = new List<(string name, int index)>();
      foreach (var prop in descriptor.Properties) {
        if (prop.Type == PropertyType.SMAP) {
          stringProps.Add((prop.Name, prop.Index));
        }
      }
      if (stringProps.Count == 0)
        return null;

      return new Func<EventInfo, Dictionary<string, string>>(evt => {
        var details = new Dictionary<string, string>();
        foreach (var (name, index) in stringProps) {
          // Indices beyond the event's value array are skipped, and empty strings are left out, so
          // a detail key may be absent for some events.
          if (index < evt.Values.Length) {
            var strId = new StringId(0, evt.Values[index]);
            var str = myStringReader[strId];
            if (!string.IsNullOrEmpty(str))
              details[SanitizePropertyName(name)] = str;
          }
        }
        return details;
      });
    }

    /// <summary>
    /// Keeps the last space-separated word, so "a b c" becomes "c". A name ending in a space maps
    /// to an empty key.
    /// </summary>
    private static string SanitizePropertyName(string name) {
      if (name.Contains(' ')) {
        var parts = name.Split(' ');
        return parts[parts.Length - 1];
      }
      return name;
    }

    /// <summary>
    /// A request matches either the short name or the enum name, ignoring case. Unknown names are
    /// dropped, and results follow the request's order. If no name matches, the list is empty and
    /// GetEvents returns a result with no events, not null.
    /// </summary>
    private IReadOnlyList<(KnownEventTypes Type, string Name)> ResolveEventTypes([CanBeNull] IReadOnlyList<string> requested) {
      if (requested == null || requested.Count == 0)
        return ourSupportedEventTypes;

      var result = new List<(KnownEventTypes, string)>();
      foreach (var r in requested) {
        foreach (var sup in ourSupportedEventTypes) {
          if (string.Equals(r, sup.name, StringComparison.OrdinalIgnoreCase)
            || string.Equals(r, sup.type.ToString(), StringComparison.OrdinalIgnoreCase)) {
            result.Add(sup);
            break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Prefers the provider's name, falling back to "Thread &lt;id&gt;". Without a provider, uses
    /// the storage's thread description or else the raw numeric id.
    /// </summary>
    private string GetThreadName(ThreadId thread) {
      if (myThreadNameProvider != null) {
        var nameModel = myThreadNameProvider[thread];
        return !string.IsNullOrEmpty(nameModel.Name) ? nameModel.Name : $"Thread {nameModel.Id}";
      }
      return myLogStorage.GetThread(thread)?.ToString() ?? $"Thread {(uint)thread}";
    }

    private static string Truncate(string s, int maxLen) {
      // Null passes through unchanged. A cut string ends in "...", so it is maxLen + 3 characters
      // long.
      if (s == null || s.Length <= maxLen)
        return s;
      return s.Substring(0, maxLen) + "...";
    }

    private sealed class TimelineEventsResult : ITimelineEvents {
      public TimelineEventsResult(int totalCount, IReadOnlyList<ITimelineEvent> events, IReadOnlyList<ITimelineEventGroup> groups) {
        TotalCount = totalCount;
        Events = events;
        Groups = groups;
      }

      public int TotalCount { get; }
      public IReadOnlyList<ITimelineEvent> Events { get; }
      public IReadOnlyList<ITimelineEventGroup> Groups { get; }
    }

    internal sealed class TimelineEventResult : ITimelineEvent {
      public TimelineEventResult(string eventType, string threadName, long startNs, long durationNs, Dictionary<string, string> details) {
        EventType = eventType;
        ThreadName = threadName;
        StartNs = startNs;
        DurationNs = durationNs;
        Details = details;
      }

      public string EventType { get; }
      public string ThreadName { get; }
      public long StartNs { get; }
      public long DurationNs { get; }
      /// <summary>
      /// Exposes the extractor's dictionary as read-only without copying it.
      /// </summary>
      public IReadOnlyDictionary<string, string> Details { get; }
    }

    private sealed class TimelineEventGroupResult : ITimelineEventGroup {
      public TimelineEventGroupResult(string key, int count, string sampleDetail) {
        Key = key;
        Count = count;
        SampleDetail = sampleDetail;
      }

      public string Key { get; }
      public int Count { get; }
      public string SampleDetail { get; }
    }
  }
}
