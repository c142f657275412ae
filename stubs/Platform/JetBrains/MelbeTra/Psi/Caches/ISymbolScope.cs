// Stand-in for the vendor IDE's code model: the types of a symbol scope, by their CLR names.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface ISymbolScope
  {
    ITypeElement GetTypeElementByCLRName(string clrName);

    /// <summary>The types of the CLR name (the code model's stand-in holds at most one a name).</summary>
    System.Collections.Generic.IEnumerable<ITypeElement> GetTypeElementsByCLRName(string clrName) =>
      GetTypeElementByCLRName(clrName) is { } element ? new[] { element } : System.Array.Empty<ITypeElement>();

    /// <summary>The elements of the qualified name: its types.</summary>
    System.Collections.Generic.IEnumerable<IDeclaredElement> GetElementsByQualifiedName(string qualifiedName) => GetTypeElementsByCLRName(qualifiedName);

    /// <summary>All the types of the scope (none, where the code model holds none).</summary>
    System.Collections.Generic.IEnumerable<ITypeElement> GetAllTypeElementsGroupedByName() => System.Array.Empty<ITypeElement>();
  }
}
