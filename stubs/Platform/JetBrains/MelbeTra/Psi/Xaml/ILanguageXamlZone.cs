// Stand-in for the vendor platform's ILanguageXamlZone: the zone of the XAML language's support.
namespace JetBrains.MelbeTra.Psi.Xaml
{
  public interface ILanguageXamlZone : IPsiLanguageZone
  {
  }
}
