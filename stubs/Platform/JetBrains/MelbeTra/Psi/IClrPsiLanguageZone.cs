// Stand-in for the vendor platform's IClrPsiLanguageZone: the zone of the .NET languages' support.
namespace JetBrains.MelbeTra.Psi
{
  public interface IClrPsiLanguageZone : IPsiLanguageZone
  {
  }
}
