// Stand-in for the vendor platform's ShowUsagesProvider: the show-usages search of a context, whose
// results a popup of the IDE presents.
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Features.Navigation.Features.ShowUsages
{
  public class ShowUsagesProvider : ISearchResultPresenter
  {
    public ShowUsagesProvider(JetBrains.Application.IFeaturePartsContainer manager) { }

    protected virtual bool ProcessImmediateResults(IDataContext context, SearchRequest searchRequest, INavigationExecutionHost host, ICollection<IOccurrence> occurrences) =>
      host.ProcessImmediateResult(context, occurrences, this, searchRequest, null);

    /// <summary>The usages of the search, as they are found.</summary>
    public virtual SearchDescriptor TryCreateAsyncDescriptor(SearchRequest searchRequest) =>
      new SearchUsagesDescriptor(searchRequest, new List<IOccurrence>(), new JetBrains.MelbeTra.Psi.IDeclaredElementEnvoy[0]);

    protected virtual void ProcessMessage(IDataContext context, SearchRequest searchRequest, INavigationExecutionHost host, string message) { }
  }
}
