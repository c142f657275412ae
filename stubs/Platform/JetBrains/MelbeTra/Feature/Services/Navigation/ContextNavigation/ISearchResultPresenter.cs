// Stand-in for the vendor platform's ISearchResultPresenter: what presents the results of a search
// (a find-usages browser, a popup of usages, ...).

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface ISearchResultPresenter
  {
  }
}
