// Stand-in for the vendor platform's IAsyncFindResultView: shows the results of a search that runs in
// the background.
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface IAsyncFindResultView
  {
    /// <summary>Starts showing the search's results: the progress of their showing.</summary>
    IProgressIndicator ProcessAsyncResults(LifetimeDefinition searchRequestExecutionLifetimeDefinition, IAsyncSearchResult asyncResult);

    /// <summary>Adds results that the search found.</summary>
    bool CommitResults(ICollection<IOccurrence> results);
  }
}
