// Stand-in for the profiling engine's EventPropertyFilterId: the identity of a filter by a property
// of the timeline's events.
using JetBrains.DotTrace.DataStructures.Filters;

namespace JetBrains.DotTrace.Features.Timeline.Filtration.FilterDefinitions
{
  public sealed class EventPropertyFilterId : FilterId
  {
    public EventPropertyFilterId(int propertyId) { PropertyId = propertyId; }
    public int PropertyId { get; }
  }
}
