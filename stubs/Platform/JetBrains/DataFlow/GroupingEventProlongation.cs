// Stand-in for the vendor platform's GroupingEventProlongation: whether a grouping event's span
// starts again at each incoming event (ToLast) or runs from the first one.
namespace JetBrains.DataFlow
{
  public enum GroupingEventProlongation
  {
    None,
    ToLast
  }
}
