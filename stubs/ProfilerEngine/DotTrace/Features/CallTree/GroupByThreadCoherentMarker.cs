// Stand-in for the profiling engine's GroupByThreadCoherentMarker: tags a change of the call tree's
// grouping by thread.
namespace JetBrains.DotTrace.Features.CallTree
{
  public sealed class GroupByThreadCoherentMarker
  {
    public GroupByThreadCoherentMarker(bool groupedByThread)
    {
    }
  }
}
