// Stand-in for the vendor platform's ISymbolAlias: the name a using alias gives to a namespace or type.
namespace JetBrains.MelbeTra.Psi.CSharp.DeclaredElements
{
  public interface ISymbolAlias : IDeclaredElement
  {
    /// <summary>Whether the alias is declared by a global using.</summary>
    bool IsGlobal { get; }
  }
}
