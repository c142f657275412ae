// Stand-in for the vendor platform's ILanguageResxZone: the zone of the resource files' language support.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.Resx
{
  public interface ILanguageResxZone : IPsiLanguageZone
  {
  }
}
