// Stand-in for the vendor platform's FindUsagesAsyncViewProvider: the product's choice of the views
// that show the results of the searches for usages (find usages, show usages).
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Features.Navigation.Features.Usages
{
  public abstract class FindUsagesAsyncViewProvider
  {
    public abstract IAsyncFindResultViewFactory GetFactoryFindUsages(SearchRequest searchRequest, INavigationExecutionHost host, ISearchResultPresenter presenter);

    public abstract IAsyncFindResultViewFactory GetFactoryShowUsages(SearchRequest searchRequest, INavigationExecutionHost host, ISearchResultPresenter presenter);
  }
}
