// Stand-in for the vendor IDE's code model: the types of a symbol scope, by their CLR names.
namespace JetBrains.MelbeTra.Psi.Caches
{
  public interface ISymbolScope
  {
    ITypeElement GetTypeElementByCLRName(string clrName);
  }
}
