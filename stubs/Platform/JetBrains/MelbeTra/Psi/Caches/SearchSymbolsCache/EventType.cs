// Stand-in for the vendor platform's EventType: what happened to an entity of a semantic search's cache.

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public enum EventType
  {
    Add,
    Remove
  }
}
