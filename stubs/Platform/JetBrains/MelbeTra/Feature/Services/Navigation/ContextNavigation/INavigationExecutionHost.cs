// Stand-in for the vendor platform's INavigationExecutionHost: carries out the results of a search:
// the results a search finds at once go to the IDE's editor (one) or stay for the presenter; those it
// finds in the background go to the browser of results through a bridge.
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using System.Collections.Generic;
using System;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface INavigationExecutionHost
  {
    /// <summary>Navigates to the only result, after the action; false when the presenter is to show the results.</summary>
    bool ProcessImmediateResult(IDataContext context, ICollection<IOccurrence> occurrences, ISearchResultPresenter presenter, SearchRequest request, Action beforeProcessing);

    /// <summary>The bridge that hands the results of a search running in the background to the browser of results,
    /// in the descriptor that <paramref name="createDescriptor"/> makes when the results start.</summary>
    IAsyncOccurrenceBridge CreateAsyncDescriptorBridge(LifetimeDefinition searchLifetime, IDataContext context, string title,
      OccurrencePresentationOptions options, Func<SearchDescriptor> createDescriptor);

    /// <summary>Shows the results of a search that is done in the solution's browser of results.</summary>
    void ShowFindResults(Func<SearchDescriptor> createDescriptor)
    {
      var descriptor = createDescriptor();
      descriptor.Request.Solution.GetComponent<JetBrains.MelbeTra.Feature.Services.UsageView.IFindResultsBrowser>().ShowContent(descriptor);
    }
  }
}
