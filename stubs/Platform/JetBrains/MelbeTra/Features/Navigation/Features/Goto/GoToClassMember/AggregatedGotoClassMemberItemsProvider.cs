// Stand-in for the vendor platform's AggregatedGotoClassMemberItemsProvider: the items of a search of the members of a file's classes.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders;

namespace JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToClassMember
{
  /// <summary>
  /// Create passes only the lifetime and solution on; the source file is not used.
  /// </summary>
  public class AggregatedGotoClassMemberItemsProvider : GotoItemsProviderBase<IGotoSymbolProvider, IChainedSymbolProvider, IInstantGotoProvider>
  {
    private AggregatedGotoClassMemberItemsProvider(Lifetime lifetime, ISolution solution) : base(lifetime, solution, false)
    {
    }

    public static IGotoControllerItemsProvider Create(Lifetime lifetime, ISolution solution, IPsiSourceFile primaryPsiSourceFile) =>
      new AggregatedGotoClassMemberItemsProvider(lifetime, solution);
  }
}
