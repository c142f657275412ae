// Stand-in for the vendor platform's factory of feature-usage event fields.
using System;
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public static class EventFields
  {
    public static EnumEventField<T> Enum<T>(string name, string description) where T : struct, Enum => new EnumEventField<T>(name, description);
    public static BooleanEventField Boolean(string name, string description) => new BooleanEventField(name, description);
    public static StringEventField String(string name, string description, IEnumerable<string> allowedValues) => new StringEventField(name, description, allowedValues);
    public static RoundedIntEventField RoundedInt(string name, string description) => new RoundedIntEventField(name, description);
    public static IntEventField Int(string name, string description) => new IntEventField(name, description);

    /// <summary>The field of a duration in milliseconds.</summary>
    public static readonly LongEventField DurationMs = new LongEventField("duration_ms", "Duration in milliseconds");
    /// <summary>A text that the named regular expression checks.</summary>
    public static StringEventField StringValidatedByRegexp(string name, string description, string regexpRef) => new StringEventField(name, description, Array.Empty<string>());
    public static StringEventField StringValidatedByInlineRegexp(string name, string description, string regexp) => new StringEventField(name, description, Array.Empty<string>());
    public static EventField<IList<long>> LongList(string name, string description) => new EventField<IList<long>>(name, description);
    /// <summary>A list of texts that the custom validation rule of the id checks.</summary>
    public static StringListEventField StringListValidatedByCustomRule(string name, string description, string ruleId) => new StringListEventField(name, description, ruleId);
    public static LongEventField Long(string name, string description) => new LongEventField(name, description);
    /// <summary>A list of texts, each one of the allowed values.</summary>
    public static StringListEventField StringList(string name, string description, IEnumerable<string> allowedValues) => new StringListEventField(name, description, null);
  }
}
