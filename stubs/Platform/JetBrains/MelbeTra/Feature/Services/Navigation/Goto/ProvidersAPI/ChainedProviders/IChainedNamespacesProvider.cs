// Stand-in for the vendor platform's IChainedNamespacesProvider: a provider of the types of a found namespace.
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders
{
  public interface IChainedNamespacesProvider : IGotoProvider
  {
  }
}
