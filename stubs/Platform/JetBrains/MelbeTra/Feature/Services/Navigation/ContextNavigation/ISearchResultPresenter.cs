// Stand-in for the vendor platform's ISearchResultPresenter: what presents the results of a search
// (a find-usages browser, a popup of usages, ...), and the descriptor its results are shown in.
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface ISearchResultPresenter
  {
    /// <summary>The descriptor that the search's results, found in the background, are added to.</summary>
    SearchDescriptor TryCreateAsyncDescriptor(SearchRequest request);
  }
}
