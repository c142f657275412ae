// Stand-in for the vendor platform's SelectEmbracingConstructUtil: the provider of embracing
// constructs of a file's language, or null where the language has none.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.SelectEmbracingConstruct
{
  public static class SelectEmbracingConstructUtil
  {
    public static ISelectEmbracingConstructProvider TryGetSelectEmbracingConstructProvider(ILanguageManager languageManager, IPsiSourceFile sourceFile, PsiLanguageType language) =>
      language == null ? null : languageManager.TryGetService<ISelectEmbracingConstructProvider>(language);
  }
}
