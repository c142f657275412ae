// Stand-in for the vendor platform's ILanguageIlZone: the zone of the IL language's support.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Psi.IL
{
  public interface ILanguageIlZone : IPsiLanguageZone
  {
  }
}
