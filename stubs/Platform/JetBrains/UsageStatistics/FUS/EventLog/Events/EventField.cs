// Stand-in for the vendor platform's field of a feature-usage event: its name and description.
namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public class EventField<T>
  {
    public EventField(string name, string description)
    {
      Name = name;
      Description = description;
    }

    public string Name { get; }
    public string Description { get; }
  }
}
