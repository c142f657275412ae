// Stand-in for the vendor platform's ILanguageRegExpZone: the zone of the regular expressions language's support.
namespace JetBrains.MelbeTra.Psi.RegExp
{
  public interface ILanguageRegExpZone : IPsiLanguageZone
  {
  }
}
