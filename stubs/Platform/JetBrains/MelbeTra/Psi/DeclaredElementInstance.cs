// Stand-in for the vendor platform's DeclaredElementInstance: a declared element as it is used.

namespace JetBrains.MelbeTra.Psi
{
  public class DeclaredElementInstance
  {
    public DeclaredElementInstance(IDeclaredElement element) { Element = element; }

    public IDeclaredElement Element { get; }
  }
}
