// Stand-in for the vendor platform's LanguageService: the services of a language, among them its
// code formatter.
using JetBrains.MelbeTra.Psi.CodeStyle;

namespace JetBrains.MelbeTra.Psi
{
  public abstract class LanguageService
  {
    public abstract ICodeFormatter CodeFormatter { get; }
  }
}
