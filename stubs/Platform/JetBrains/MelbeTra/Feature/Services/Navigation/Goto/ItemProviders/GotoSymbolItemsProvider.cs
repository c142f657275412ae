// Stand-in for the vendor platform's GotoSymbolItemsProvider: the items of a search of symbols.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public class GotoSymbolItemsProvider : GotoItemsProviderBase<IGotoSymbolProvider, IChainedSymbolProvider, IInstantGotoProvider>
  {
    public GotoSymbolItemsProvider(Lifetime lifetime, ISolution solution, bool enableMulticore) : base(lifetime, solution, enableMulticore)
    {
    }
  }
}
