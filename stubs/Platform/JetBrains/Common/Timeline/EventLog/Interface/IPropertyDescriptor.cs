// Stand-in for the profiling engine's description of an event property: its name, its index in the
// event's values and its kind.
namespace JetBrains.Common.Timeline.EventLog.Interface
{
  public interface IPropertyDescriptor
  {
    string Name { get; }
    int Index { get; }
    PropertyType Type { get; }
  }
}
