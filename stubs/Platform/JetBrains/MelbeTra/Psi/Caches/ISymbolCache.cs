// Stand-in for the vendor IDE's code model: the symbols of a solution, by name.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface ISymbolCache
  {
    ISymbolScope GetSymbolScope(LibrarySymbolScope librarySymbolScope, bool caseSensitive);
  }
}
