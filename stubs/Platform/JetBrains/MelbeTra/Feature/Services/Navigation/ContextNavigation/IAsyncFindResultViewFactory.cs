// Stand-in for the vendor platform's IAsyncFindResultViewFactory: makes the view of a search that runs
// in the background, and what processes its results.
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface IAsyncFindResultViewFactory
  {
    IAsyncFindResultView CreateView(IDataContext context, Lifetime lifetime, IAsyncSearchResult asyncResult);

    IFindResultResultProcessor CreateResultProcessor(IDataContext context, IAsyncSearchResult asyncResult, IFindResultResultProcessor defaultResultProcessor);
  }
}
