// Stand-in for the vendor platform's IGroupingEventFactory: makes events whose firings within a span run their handler once.
namespace JetBrains.Application.Threading.GroupingEvents
{
  public interface IGroupingEventFactory
  {
  }
}
