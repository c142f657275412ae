// Stand-in for the vendor platform's field of a feature-usage event: its name and description.
namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public abstract class EventField
  {
    protected EventField(string name, string description)
    {
      Name = name;
      Description = description;
    }

    public string Name { get; }
    public string Description { get; }
  }

  public class EventField<T> : EventField
  {
    public EventField(string name, string description) : base(name, description)
    {
    }

    /// <summary>The field with its value, for an event with any number of fields.</summary>
    public EventPair With(T value) => new EventPair(Name, value);
  }
}
