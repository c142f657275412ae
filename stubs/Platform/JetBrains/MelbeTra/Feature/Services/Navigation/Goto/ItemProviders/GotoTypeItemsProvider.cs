// Stand-in for the vendor platform's GotoTypeItemsProvider: the items of a search of types of a kind.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public class GotoTypeItemsProvider : GotoItemsProviderBase<IGotoTypeProvider, IChainedNamespacesProvider, IInstantGotoProvider>
  {
    public GotoTypeItemsProvider(Lifetime lifetime, ISolution solution, string declaredElementKindDisplayName, bool enableMulticore)
      : base(lifetime, solution, enableMulticore)
    {
      DeclaredElementKindDisplayName = declaredElementKindDisplayName;
    }

    public string DeclaredElementKindDisplayName { get; }
  }
}
