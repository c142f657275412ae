// Stand-in for the vendor platform's value of one field of a feature-usage event.
namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public sealed class EventPair
  {
    public EventPair(string name, object value)
    {
      Name = name;
      Value = value;
    }

    public string Name { get; }
    public object Value { get; }
  }
}
