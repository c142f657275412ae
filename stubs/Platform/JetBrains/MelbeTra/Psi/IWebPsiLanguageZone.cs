// Stand-in for the vendor platform's IWebPsiLanguageZone: the zone of the web languages' support.
namespace JetBrains.MelbeTra.Psi
{
  public interface IWebPsiLanguageZone : IPsiLanguageZone
  {
  }
}
