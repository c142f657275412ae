// Stand-in for the vendor platform's helpers between the code model's languages and the protocol's (a language goes by its name).
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Languages
{
  public static class RdLanguageEx
  {
    public static PsiLanguageType ToPsiLanguage(this RdLanguage language, JetBrains.MelbeTra.Psi.Languages languages) => languages.GetLanguageByName(language.Name);
    public static RdLanguage ToRdLanguage(this PsiLanguageType language) => new RdLanguage(language.Name);
  }
}
