// Stand-in for the vendor platform's ILanguageResxZone: the zone of the resource files' language support.
namespace JetBrains.MelbeTra.Psi.Resx
{
  public interface ILanguageResxZone : IPsiLanguageZone
  {
  }
}
