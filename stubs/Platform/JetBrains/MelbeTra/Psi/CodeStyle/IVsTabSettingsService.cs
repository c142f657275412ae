// Stand-in for the vendor platform's IVsTabSettingsService: the tab settings of a language that an
// editor of another IDE keeps.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public interface IVsTabSettingsService
  {
    IProperty<GlobalFormatSettings> GetVsLangSettings(Lifetime lifetime, PsiLanguageType psiLanguage);
  }
}
