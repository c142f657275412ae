// Stand-in for the vendor platform's helpers of languages: whether a language is of a kind, and its
// language service (none here: the languages' services are not in the host).
namespace JetBrains.MelbeTra.Psi
{
  public static class PsiLanguageTypeEx
  {
    public static bool Is<TLanguage>(this PsiLanguageType language) where TLanguage : PsiLanguageType => language is TLanguage;

    public static LanguageService LanguageService(this PsiLanguageType language) => null;
  }
}
