/*
 * Forwards each usage-statistics event recorded under "FUS" to a tool-window log model as one
 * formatted text line. The factory waits for the model's Initialize call, then creates a listener
 * and keeps it subscribed until the component lifetime ends. For each event the listener writes
 * the local time, the group id and version, the event id, an optional count and the event data as
 * JSON sorted by key. Any validated string that differs from its raw value is shown with the raw
 * one in brackets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UsageStatistics
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderStatisticsEventLogToolWindowEPLogProviderFactory : IStartupActivity
  {
    public RiderStatisticsEventLogToolWindowEPLogProviderFactory(Lifetime lifetime, EventLogListenersManager eventLogListenersManager, StatisticsEventLogToolWindowLogMessageModel messageModel)
    {
      // Each Initialize call creates a new listener and brackets its subscription on the component
      // lifetime, so unsubscription happens when that lifetime terminates.
      messageModel.Initialize.SetVoid(_ =>
      {
        var listener = new RiderStatisticsEventLogToolWindowEPLogProvider(messageModel, "FUS");
        lifetime.Bracket(
          () => eventLogListenersManager.Subscribe(listener, "FUS"),
          () => eventLogListenersManager.Unsubscribe(listener, "FUS"));
      });
    }
  }

  public class RiderStatisticsEventLogToolWindowEPLogProvider : IStatisticsEventLogListener
  {
    /// <summary>
    /// Keys listed here are left out of the printed event data.
    /// </summary>
    private static readonly IList<string> mySystemFields = new List<string> { "last", "created", "system_event_id", "system_headless" };

    private readonly StatisticsEventLogToolWindowLogMessageModel myMessageModel;
    private readonly string myRecorderId;

    public RiderStatisticsEventLogToolWindowEPLogProvider(StatisticsEventLogToolWindowLogMessageModel messageModel, string recorderId)
    {
      myMessageModel = messageModel;
      myRecorderId = recorderId;
    }

    public void OnLogEvent(JetBrains.UsageStatistics.FUS.EventLog.LogEvent validatedEvent, string rawEventId, IDictionary<string, object> rawData)
    {
      var builder = new StringBuilder();
      builder.Append("Backend: ");
      // Time is read as Unix milliseconds and converted to local time; only hours, minutes and
      // seconds are printed, so the date is dropped.
      var time = DateTimeOffset.FromUnixTimeMilliseconds(validatedEvent.Time).LocalDateTime;
      builder.Append(time.ToString("HH:mm:ss"));
      var action = validatedEvent.Event;
      var eventId = FormatValue(rawEventId, action.Id);
      builder.Append(" - [\"" + validatedEvent.Group.Id + "\", v" + validatedEvent.Group.Version + "]: \"" + eventId + "\"");
      // A count is shown only for non-state events with a count above 1; for example, count=3
      // prints " (count=3)" and count=1 prints nothing.
      var count = action.Count;
      if (!action.State && count > 1)
        builder.Append($" (count={count})");
      builder.Append(" {");
      builder.Append(EventDataToString(action.Data, rawData));
      builder.Append("}");
      // The call starts with Lifetime.Eternal and is not awaited, so logging never blocks the
      // event source on the frontend's reply.
      myMessageModel.LogStatisticsMessage.Start(Lifetime.Eternal, new StatisticsEventLogMessage(myRecorderId, builder.ToString())).AsTask().NoAwait();
    }

    /// <summary>
    /// Example: validated "abc" with raw "xyz" gives "abc[xyz]"; a null raw value or a raw value
    /// equal to "abc" gives "abc".
    /// </summary>
    private string FormatValue([CanBeNull] string rawValue, string validatedValue)
    {
      if (rawValue != null && rawValue != validatedValue)
        return validatedValue + "[" + rawValue + "]";
      return validatedValue;
    }

    private string EventDataToString(IDictionary<string, object> eventData, IDictionary<string, object> rawData)
    {
      // Entries are sorted by key, system fields are removed, and each remaining value is paired
      // with the raw value under the same key. A null rawData means every raw value is null, so
      // nothing is bracketed.
      return string.Join(", ", eventData
        .OrderBy(kvp => kvp.Key)
        .Where(kvp => !mySystemFields.Contains(kvp.Key))
        .Select(kvp => "\"" + kvp.Key + "\":" + ValueToString(kvp.Key, kvp.Value, rawData?.GetValueSafe(kvp.Key))));
    }

    private string ValueToString(string key, object value, object rawValue)
    {
      return JsonSerializer.Serialize(PrepareValue(key, value, rawValue), new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
    }

    /// <summary>
    /// Walks nested values together with their raw counterparts. Dictionaries are rebuilt sorted by
    /// key text and matched to raw entries by key, and lists are matched by index. Strings go
    /// through FormatValue, and any other value, such as a number, is returned unchanged without
    /// comparison.
    /// </summary>
    private object PrepareValue(string key, object value, object rawValue)
    {
      switch (value)
      {
        case IDictionary<object, object> dictionary:
          return dictionary
            .OrderBy(entry => entry.Key.ToString())
            .ToDictionary(entry => entry.Key, entry =>
            {
              var rawDictionary = rawValue as IDictionary<object, object>;
              return PrepareValue(entry.Key as string, entry.Value, rawDictionary?.GetValueSafe(entry.Key));
            });
        case IList<object> list:
          return list
            .Select((element, index) =>
            {
              var rawList = rawValue as IList<object>;
              // Example: a validated list of three elements against a raw list of two gives the
              // third element a null raw value, so it prints without brackets.
              return PrepareValue(key, element, index < (rawList?.Count ?? 0) ? rawList?[index] : null);
            })
            .ToList();
        case string text:
          return FormatValue(rawValue?.ToString(), text);
        default:
          return value;
      }
    }
  }
}
