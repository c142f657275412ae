// Stand-in for the vendor platform's IAsyncOccurrenceBridge: hands the results of a search running in
// the background to the browser of results, while the search and the results shown both live.
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public interface IAsyncOccurrenceBridge
  {
    /// <summary>Ends when the search ends or the browser closes its results.</summary>
    Lifetime Lifetime { get; }

    IProgressIndicator Indicator { get; }

    /// <summary>Starts showing the search's results in the browser.</summary>
    void ProcessAsyncResult(Lifetime lifetime, IAsyncSearchResult asyncResult);

    /// <summary>Adds results that the search found to those shown.</summary>
    void CommitResults(ICollection<IOccurrence> results);
  }
}
