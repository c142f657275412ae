// Stand-in for the vendor platform's FromShowUsagesToFindUsageFactory: shows the results of a show
// usages search in the views of the find usages factory it is given.
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Features.Navigation.Features.ShowUsages
{
  public class FromShowUsagesToFindUsageFactory : IAsyncFindResultViewFactory
  {
    private readonly IAsyncFindResultViewFactory myFindUsagesFactory;

    public FromShowUsagesToFindUsageFactory(SearchRequest searchRequest, INavigationExecutionHost host, ISearchResultPresenter presenter,
      IAsyncFindResultViewFactory findUsagesFactory)
    {
      myFindUsagesFactory = findUsagesFactory;
    }

    public IAsyncFindResultView CreateView(IDataContext context, Lifetime lifetime, IAsyncSearchResult asyncResult) =>
      myFindUsagesFactory.CreateView(context, lifetime, asyncResult);

    public IFindResultResultProcessor CreateResultProcessor(IDataContext context, IAsyncSearchResult asyncResult, IFindResultResultProcessor defaultResultProcessor) =>
      myFindUsagesFactory.CreateResultProcessor(context, asyncResult, defaultResultProcessor);
  }
}
