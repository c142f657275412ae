// Stand-in for the vendor platform's factory of grouping events (the shell's GroupingEventHost makes them here).
namespace JetBrains.Application.Threading.GroupingEvents
{
  [ShellComponent]
  public class GroupingEventFactory : IGroupingEventFactory
  {
  }
}
