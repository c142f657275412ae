// Stand-in for the vendor platform's feature-usage event fields of each kind of value.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public sealed class EnumEventField<T> : EventField<T> where T : struct, System.Enum
  {
    public EnumEventField(string name, string description) : base(name, description) { }
  }

  public sealed class BooleanEventField : EventField<bool>
  {
    public BooleanEventField(string name, string description) : base(name, description) { }
  }

  public sealed class LongEventField : EventField<long>
  {
    public LongEventField(string name, string description) : base(name, description) { }
  }

  public sealed class IntEventField : EventField<int>
  {
    public IntEventField(string name, string description) : base(name, description) { }
  }

  /// <summary>A count that is reported rounded (to a power of two), not exactly.</summary>
  public sealed class RoundedIntEventField : EventField<int>
  {
    public RoundedIntEventField(string name, string description) : base(name, description) { }
  }

  /// <summary>A list of texts that a custom validation rule checks.</summary>
  public sealed class StringListEventField : EventField<IList<string>>
  {
    public StringListEventField(string name, string description, string ruleId) : base(name, description) { RuleId = ruleId; }

    public string RuleId { get; }
  }

  /// <summary>A text from a known set of values.</summary>
  public sealed class StringEventField : EventField<string>
  {
    public StringEventField(string name, string description, IEnumerable<string> allowedValues) : base(name, description)
    {
      AllowedValues = allowedValues.ToList();
    }

    public IReadOnlyList<string> AllowedValues { get; }
  }
}
