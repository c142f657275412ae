// Stand-in for the vendor platform's ILanguageVBZone: the zone of the Visual Basic language's support.
namespace JetBrains.MelbeTra.Psi.VB
{
  public interface ILanguageVBZone : IPsiLanguageZone
  {
  }
}
