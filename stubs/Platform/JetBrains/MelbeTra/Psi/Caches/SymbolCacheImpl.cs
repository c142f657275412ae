// Stand-in for the vendor IDE's symbol cache of a solution: the symbols that the code model's
// caches hold. They are idle here (no file is parsed and no library is read), so no scope finds a type.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public sealed class SymbolCacheImpl : ISymbolCache
  {
    public ISymbolScope GetSymbolScope(LibrarySymbolScope librarySymbolScope, bool caseSensitive) => new EmptyScope();

    private sealed class EmptyScope : ISymbolScope
    {
      public ITypeElement GetTypeElementByCLRName(string clrName) => null;
    }
  }
}
