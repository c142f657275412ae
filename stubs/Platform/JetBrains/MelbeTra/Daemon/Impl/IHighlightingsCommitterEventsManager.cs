// Stand-in for the vendor platform's IHighlightingsCommitterEventsManager: the events of committing highlightings to the markup.
namespace JetBrains.MelbeTra.Daemon.Impl
{
  public interface IHighlightingsCommitterEventsManager
  {
  }
}
