/*
 * Chooses the view factory for usage searches in a solution. Find Usages always gets the
 * tool-window factory. Show Usages reads the registry flag rider.goto.usages.popup and returns
 * either the goto-usages popup factory or a show-usages factory that is given a tool-window
 * factory.
 */
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Features.Navigation.Features.Usages;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Usages.FindUsagesPopup;

namespace JetBrains.Rider.Backend.Features.Usages
{
  [SolutionComponent]
  public class RiderAsyncFindUsagesProvider : FindUsagesAsyncViewProvider
  {
    public override IAsyncFindResultViewFactory GetFactoryFindUsages(SearchRequest searchRequest, INavigationExecutionHost host, ISearchResultPresenter presenter)
    {
      return new RiderFindUsagesViewFactory(searchRequest, host, presenter);
    }

    public override IAsyncFindResultViewFactory GetFactoryShowUsages(SearchRequest searchRequest,
      INavigationExecutionHost host, ISearchResultPresenter presenter)
    {
      // The flag defaults to false, so the popup is used only when the flag is set. It is read on
      // every call, so a change applies to the next search.
      var useGotoUsagesPopup = Shell.Instance.GetComponent<RdBackend.Common.Features.Settings.IdeaRegistry>()
        .GetBoolean("rider.goto.usages.popup", false);
      if (useGotoUsagesPopup)
      {
        return new RiderGotoUsagesViewFactory(searchRequest, host, presenter);
      }

      // This tool-window factory is built from the same request, host and presenter that the
      // show-usages factory receives.
      var toolWindowFindResultsFactory = new RiderFindUsagesViewFactory(searchRequest, host, presenter);
      return new JetBrains.MelbeTra.Features.Navigation.Features.ShowUsages.FromShowUsagesToFindUsageFactory(
        searchRequest,
        host,
        presenter,
        toolWindowFindResultsFactory);
    }
  }
}
