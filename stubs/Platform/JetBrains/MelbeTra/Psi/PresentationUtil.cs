// Stand-in for the vendor platform's PresentationUtil: the language that an element of the code is shown in.
namespace JetBrains.MelbeTra.Psi
{
  public static class PresentationUtil
  {
    public static PsiLanguageType GetPresentationLanguage(IDeclaredElement element) => element.PresentationLanguage;
  }
}
