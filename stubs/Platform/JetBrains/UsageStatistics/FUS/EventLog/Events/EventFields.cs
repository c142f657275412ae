// Stand-in for the vendor platform's factory of feature-usage event fields.
using System;
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public static class EventFields
  {
    public static EventField<T> Enum<T>(string name, string description) where T : struct, Enum => new EventField<T>(name, description);
    public static EventField<bool> Boolean(string name, string description) => new EventField<bool>(name, description);
    public static EventField<string> String(string name, string description, IList<string> allowedValues) => new EventField<string>(name, description);
    public static EventField<string> StringValidatedByInlineRegexp(string name, string description, string regexp) => new EventField<string>(name, description);
    public static EventField<IList<long>> LongList(string name, string description) => new EventField<IList<long>>(name, description);
  }
}
