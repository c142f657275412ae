// Stand-in for the vendor platform's SymbolCache, under which some files name the declarations
// collector of Caches.SymbolCache.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public static class SymbolCache
  {
    public static class CachedDeclarationsCollector
    {
      public static IEnumerable<T> Run<T>(IFile file) where T : class, ITreeNode => Caches.SymbolCache.CachedDeclarationsCollector.Run<T>(file);
    }
  }
}
