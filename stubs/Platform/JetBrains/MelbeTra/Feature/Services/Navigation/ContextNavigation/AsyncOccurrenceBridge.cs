// Stand-in for the vendor platform's bridge of a search's results to the browser of results: the
// descriptor made when the results start is shown by the solution's browser, the results found are
// added to it, and closing it in the browser ends the bridge.
using System;
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.UsageView;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation
{
  public class AsyncOccurrenceBridge : IAsyncOccurrenceBridge
  {
    private readonly LifetimeDefinition myDefinition;
    private readonly IFindResultsBrowser myBrowser;
    private readonly Func<SearchDescriptor> myCreateDescriptor;
    private SearchDescriptor myDescriptor;

    public AsyncOccurrenceBridge(LifetimeDefinition searchLifetime, IFindResultsBrowser browser, Func<SearchDescriptor> createDescriptor)
    {
      myDefinition = searchLifetime.Lifetime.CreateNested();
      myBrowser = browser;
      myCreateDescriptor = createDescriptor;
      Indicator = new ProgressIndicator(Lifetime);
    }

    public Lifetime Lifetime => myDefinition.Lifetime;
    public IProgressIndicator Indicator { get; }

    public void ProcessAsyncResult(Lifetime lifetime, IAsyncSearchResult asyncResult)
    {
      myDescriptor = myCreateDescriptor();
      if (myDescriptor == null)
      {
        myDefinition.Terminate();
        return;
      }
      myDescriptor.LifetimeDefinition.Lifetime.OnTermination(myDefinition.Terminate);
      myBrowser.ShowContent(myDescriptor);
    }

    public void CommitResults(ICollection<IOccurrence> results)
    {
      if (myDescriptor == null || !Lifetime.IsAlive) return;
      using (myDescriptor.RwLock.WriteLock.Using())
        foreach (var occurrence in results) myDescriptor.BindableItems.Add(occurrence);
    }
  }
}
