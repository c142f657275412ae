// Stand-in for the vendor platform's zone of the CSS language.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Css
{
  public interface ILanguageCssZone : IPsiLanguageZone
  {
  }
}
