// Stand-in for the vendor platform's DefaultResultProcessor: the processing of a search's results by
// its presenter and navigation host (no member of it is called here).
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public class DefaultResultProcessor : IFindResultResultProcessor
  {
    public DefaultResultProcessor(ISearchResultPresenter presenter, SearchRequest request, INavigationExecutionHost host) { }
  }
}
