// Stand-in for the vendor platform's EventValue: what an event on a timeline carries, a number.
namespace JetBrains.Common.Timeline.Framework.Interface.EventJournal
{
  public readonly record struct EventValue(double Value)
  {
    public static EventValue From(double value) => new EventValue(value);
    public static EventValue From(long value) => new EventValue(value);
    public static EventValue From(int value) => new EventValue(value);
  }
}
