/*
 * Creates the Find Usages result view that is shown in the tool window, reusing the request,
 * presenter and host kept by the base factory.
 */
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Features.Navigation.PopupMenu;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Platform.PopupMenus;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public class RiderFindUsagesViewFactory : RiderViewFactory
  {
    public RiderFindUsagesViewFactory(SearchRequest request, 
      INavigationExecutionHost host,
      ISearchResultPresenter presenter) : base(request, host, presenter)
    {
    }

    public override IAsyncFindResultView CreateView(IDataContext context, Lifetime lifetime,
      IAsyncSearchResult asyncResult)
    {
      // The lifetime and async result are not used here. Tool-window mode makes the view register
      // a progress notification in ProcessAsyncResults.
      return new RiderFindResultUsagesView(context, Request, Presenter, Host, new ToolWindowFindResultsViewMode());
    }
  }
}
