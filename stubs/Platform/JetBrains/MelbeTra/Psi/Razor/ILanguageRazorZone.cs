// Stand-in for the vendor platform's zone of the Razor language.

namespace JetBrains.MelbeTra.Psi.Razor
{
  public interface ILanguageRazorZone : IPsiLanguageZone
  {
  }
}
