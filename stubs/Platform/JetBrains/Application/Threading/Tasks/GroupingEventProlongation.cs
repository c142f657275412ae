// Stand-in for the vendor platform's GroupingEventProlongation: whether a grouping event's span
// starts again at each incoming event (ToLast) or runs from the first one.
namespace JetBrains.Application.Threading.Tasks
{
  public enum GroupingEventProlongation
  {
    None,
    ToLast,
    ProlongAfterEachEvent = ToLast
  }
}
