// Stand-in for the vendor platform's DeclaredElementInstance of a kind of element.

namespace JetBrains.MelbeTra.Psi
{
  public class DeclaredElementInstance<T> : DeclaredElementInstance where T : class, IDeclaredElement
  {
    public DeclaredElementInstance(T element) : base(element) { }

    public new T Element => (T)base.Element;
  }
}
