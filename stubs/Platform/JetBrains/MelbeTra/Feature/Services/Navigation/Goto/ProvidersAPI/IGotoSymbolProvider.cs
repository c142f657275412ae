// Stand-in for the vendor platform's IGotoSymbolProvider: a provider of symbols to a search by name.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI
{
  public interface IGotoSymbolProvider : IGotoProvider
  {
  }
}
