// Stand-in for the vendor platform's helpers of languages: whether a language is of a kind, and its
// language service (none here: the languages' services are not in the host).
namespace JetBrains.MelbeTra.Psi
{
  public static class PsiLanguageTypeEx
  {
    /// <summary>Whether the language is the other or derives from it.</summary>
    public static bool IsLanguage(this PsiLanguageType language, PsiLanguageType other) => other.GetType().IsInstanceOfType(language);

    public static bool Is<TLanguage>(this PsiLanguageType language) where TLanguage : PsiLanguageType => language is TLanguage;

    public static LanguageService LanguageService(this PsiLanguageType language) => null;
    /// <summary>The language's formatter (a [Language] service), or null.</summary>
    public static JetBrains.MelbeTra.Psi.CodeStyle.ICodeFormatter Formatter(this PsiLanguageType language) =>
      JetBrains.MelbeTra.Resources.Shell.Shell.Instance.GetComponent<ILanguageManager>().TryGetService<JetBrains.MelbeTra.Psi.CodeStyle.ICodeFormatter>(language);
  }
}
