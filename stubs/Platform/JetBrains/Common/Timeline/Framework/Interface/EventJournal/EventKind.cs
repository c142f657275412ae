// Stand-in for the vendor platform's EventKind: a kind of event on a timeline, by its id; a kind
// of values (a series sampled over time) or of events (spans).
namespace JetBrains.Common.Timeline.Framework.Interface.EventJournal
{
  public readonly record struct EventKind(int Id, bool IsValueSeries)
  {
    public static EventKind Create(int id, bool isValueSeries) => new EventKind(id, isValueSeries);
  }
}
