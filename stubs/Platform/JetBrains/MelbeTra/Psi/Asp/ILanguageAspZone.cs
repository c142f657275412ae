// Stand-in for the vendor platform's zone of the Asp language.

namespace JetBrains.MelbeTra.Psi.Asp
{
  public interface ILanguageAspZone : IPsiLanguageZone
  {
  }
}
