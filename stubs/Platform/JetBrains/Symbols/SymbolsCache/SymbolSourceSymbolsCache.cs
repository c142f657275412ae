// Stand-in for the vendor platform's SymbolSourceSymbolsCache: the folder below the shell's caches
// where symbols downloaded from symbol servers are kept.
using JetBrains.Application;
using JetBrains.Application.PersistentMap;
using JetBrains.Util;

namespace JetBrains.Symbols.SymbolsCache
{
  [ShellComponent]
  public class SymbolSourceSymbolsCache
  {
    public SymbolSourceSymbolsCache(ShellCaches shellCaches) => Location = shellCaches.Location.Combine("Symbols");

    public FileSystemPath Location { get; }
  }
}
