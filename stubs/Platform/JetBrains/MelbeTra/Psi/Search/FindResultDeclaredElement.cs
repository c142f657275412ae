// Stand-in for the vendor platform's FindResultDeclaredElement: a declared element that a search found.
namespace JetBrains.MelbeTra.Psi.Search
{
  public class FindResultDeclaredElement : FindResult
  {
    public FindResultDeclaredElement(IDeclaredElement declaredElement) { DeclaredElement = declaredElement; }

    public IDeclaredElement DeclaredElement { get; }
  }
}
