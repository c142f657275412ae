// Stand-in for the profiling engine's ICallTreeHistoryManager: the history of a call tree's views (the timeline's call-tree component only keeps it).
namespace JetBrains.DotTrace.Features.CallTree
{
  public interface ICallTreeHistoryManager<TPayload>
  {
  }
}
