// Stand-in for the profiling engine's ToggleFilterId: the identity of a filter that toggles one kind
// of the timeline's events.
using JetBrains.Common.Timeline.EventLog.Interface;
using JetBrains.DotTrace.DataStructures.Filters;

namespace JetBrains.DotTrace.Features.Timeline.Filtration.FilterDefinitions
{
  public sealed class ToggleFilterId : FilterId
  {
    public ToggleFilterId(EventTypeUId eventTypeUId) { EventTypeUId = eventTypeUId; }
    public EventTypeUId EventTypeUId { get; }
  }
}
