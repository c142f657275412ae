// Stand-in for the vendor platform's INavigationExecutionHost: carries out the results of a search:
// the results a search finds at once go to the IDE's editor (one) or stay for the presenter.
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using System.Collections.Generic;
using System;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ExecutionHosting
{
  public interface INavigationExecutionHost
  {
    /// <summary>Navigates to the only result, after the action; false when the presenter is to show the results.</summary>
    bool ProcessImmediateResult(IDataContext context, ICollection<IOccurrence> occurrences, ISearchResultPresenter presenter, SearchRequest request, Action beforeProcessing);
  }
}
