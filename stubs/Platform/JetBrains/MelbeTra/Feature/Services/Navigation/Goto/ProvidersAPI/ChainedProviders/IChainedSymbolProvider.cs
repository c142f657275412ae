// Stand-in for the vendor platform's IChainedSymbolProvider: a provider of the members of a found symbol.
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders
{
  public interface IChainedSymbolProvider : IGotoProvider
  {
  }
}
