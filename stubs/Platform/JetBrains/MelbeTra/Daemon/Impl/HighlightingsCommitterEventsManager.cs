// Stand-in for the vendor platform's HighlightingsCommitterEventsManager: the events of committing highlightings to the markup (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class HighlightingsCommitterEventsManager : IHighlightingsCommitterEventsManager
  {
  }
}
