// Stand-in for the vendor platform's helpers of the symbol cache: the type element of a CLR type.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public static class SymbolCacheEx
  {
    public static ITypeElement TryFindTypeElement<T>(this ISymbolCache cache, LibrarySymbolScope scope) =>
      cache.GetSymbolScope(scope, true).GetTypeElementByCLRName(typeof(T).FullName);
  }
}
