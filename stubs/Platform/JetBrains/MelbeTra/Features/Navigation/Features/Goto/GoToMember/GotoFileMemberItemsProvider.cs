// Stand-in for the vendor platform's GotoFileMemberItemsProvider: the items of a search of a file's members.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders;

namespace JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToMember
{
  /// <summary>
  /// Keeps the scope data and hands the multicore flag to its base.
  /// </summary>
  public class GotoFileMemberItemsProvider : GotoItemsProviderBase<IGotoSymbolProvider, IChainedSymbolProvider, IInstantGotoProvider>
  {
    public GotoFileMemberItemsProvider(Lifetime lifetime, ISolution solution, object scopeData, bool enableMulticore)
      : base(lifetime, solution, enableMulticore)
    {
      ScopeData = scopeData;
    }

    public object ScopeData { get; }
  }
}
