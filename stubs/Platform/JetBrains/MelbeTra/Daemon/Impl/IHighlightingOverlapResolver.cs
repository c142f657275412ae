// Stand-in for the vendor platform's IHighlightingOverlapResolver: how a daemon run resolves
// highlightings that overlap.
namespace JetBrains.MelbeTra.Daemon.Impl
{
  public interface IHighlightingOverlapResolver
  {
  }
}
