// Stand-in for the vendor platform's ILanguageIlZone: the zone of the IL language's support.
namespace JetBrains.MelbeTra.Psi.IL
{
  public interface ILanguageIlZone : IPsiLanguageZone
  {
  }
}
