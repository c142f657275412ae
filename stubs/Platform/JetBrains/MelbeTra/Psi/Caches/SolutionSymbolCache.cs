// Stand-in for the vendor platform's symbol cache of a solution: the types of its code by name.
// The stand-in's code model reads no source and no assemblies' metadata, so its scopes find none.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Caches
{
  [SolutionComponent]
  public class SolutionSymbolCache : ISymbolCache
  {
    public ISymbolScope GetSymbolScope(LibrarySymbolScope librarySymbolScope, bool caseSensitive) => new EmptySymbolScope();

    private sealed class EmptySymbolScope : ISymbolScope
    {
      public ITypeElement GetTypeElementByCLRName(string clrName) => null;
    }
  }
}
