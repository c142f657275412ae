// Stand-in for the vendor platform's AsyncSearchResultViewController: the view of a search's results
// that hands them to the view it is switched to (a popup's, or the tool window's).
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Features.Navigation.PopupMenu
{
  public class AsyncSearchResultViewController : IAsyncFindResultView
  {
    private IAsyncFindResultView myView;

    public AsyncSearchResultViewController(Lifetime lifetime) { }

    public void SwitchTo(IAsyncFindResultView view) => myView = view;

    public IProgressIndicator ProcessAsyncResults(LifetimeDefinition searchRequestExecutionLifetimeDefinition, IAsyncSearchResult asyncResult) =>
      myView.ProcessAsyncResults(searchRequestExecutionLifetimeDefinition, asyncResult);

    public bool CommitResults(ICollection<IOccurrence> results) => myView.CommitResults(results);
  }
}
