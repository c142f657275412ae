// Stand-in for the vendor platform's FindResultInheritedElement: an element that a search for
// inheritors found.
namespace JetBrains.MelbeTra.Psi.Search
{
  public class FindResultInheritedElement : FindResultDeclaredElement
  {
    public FindResultInheritedElement(IDeclaredElement declaredElement) : base(declaredElement) { }
  }
}
