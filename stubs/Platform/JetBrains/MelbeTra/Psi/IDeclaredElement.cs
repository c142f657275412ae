// Stand-in for the vendor platform's IDeclaredElement: an element of the code (a type, a member...)
// that declarations declare.
namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclaredElement
  {
    string ShortName { get; }
    bool IsValid();
    PsiLanguageType PresentationLanguage => null;
  }
}
