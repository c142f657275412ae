// Stand-in for the vendor platform's zone of the JSON language.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Plugins.Json.Psi
{
  public interface ILanguageJsonNewZone : IPsiLanguageZone
  {
  }
}
