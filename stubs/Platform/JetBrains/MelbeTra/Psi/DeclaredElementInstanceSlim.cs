// Stand-in for the vendor platform's DeclaredElementInstanceSlim: an element as one type of a hierarchy sees it (the stand-in code model substitutes no type parameters).
namespace JetBrains.MelbeTra.Psi
{
  public readonly struct DeclaredElementInstanceSlim<T> where T : class, IDeclaredElement
  {
    public DeclaredElementInstanceSlim(T element) { Element = element; }

    public T Element { get; }
  }
}
