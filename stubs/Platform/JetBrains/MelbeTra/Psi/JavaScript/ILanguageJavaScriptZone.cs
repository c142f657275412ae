// Stand-in for the vendor platform's zone of the JavaScript language.

using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.JavaScript
{
  public interface ILanguageJavaScriptZone : IPsiLanguageZone
  {
  }
}
