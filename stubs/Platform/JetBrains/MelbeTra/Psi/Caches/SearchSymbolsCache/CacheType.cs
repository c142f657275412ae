// Stand-in for the vendor platform's CacheType: the kinds of the semantic search's caches.

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public enum CacheType
  {
    Classes,
    Symbols
  }
}
