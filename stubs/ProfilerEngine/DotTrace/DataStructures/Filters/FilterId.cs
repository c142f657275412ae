// Stand-in for the profiling engine's FilterId: the identity of a filter of a snapshot's view, with
// the radio group it belongs to.
namespace JetBrains.DotTrace.DataStructures.Filters
{
  public abstract class FilterId
  {
    public object RadioGroupId { get; protected set; }
  }
}
