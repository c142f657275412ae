// Stand-in for the vendor platform's GotoItemsProviderBase: runs a search by name through the goto
// providers of the solution (a host of the IDE's search; here each step hands on what the instant
// items give) and hands the found items to a consumer.
using System;
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public abstract class GotoItemsProviderBase<TProvider, TChainedProvider, TInstantProvider> : IGotoControllerItemsProvider
    where TProvider : class where TChainedProvider : class where TInstantProvider : class
  {
    public sealed class State
    {
      private readonly GotoItemsConsumer myConsumer;

      public State(string filterString, bool isSearchingInLibs, GotoContext context, GotoItemsConsumer consumer)
      {
        FilterString = filterString;
        IsSearchingInLibs = isSearchingInLibs;
        Context = context;
        myConsumer = consumer;
      }

      public string FilterString { get; }
      public bool IsSearchingInLibs { get; }
      public GotoContext Context { get; }
      public bool AnotherSearchRequired { get; set; }

      public void Consume(IEnumerable<PresentableGotoItem> items, GotoByNameController.AddItemsBehavior behavior) => myConsumer(items, behavior);
    }

    protected readonly GotoMerger myGotoMerger = new GotoMerger();

    protected GotoItemsProviderBase(Lifetime lifetime, ISolution solution, bool enableMulticore)
    {
      Lifetime = lifetime;
      Solution = solution;
      EnableMulticore = enableMulticore;
      Log = Logger.GetLogger(GetType());
    }

    public Lifetime Lifetime { get; }
    public ISolution Solution { get; }
    public bool EnableMulticore { get; }
    protected ILogger Log { get; }
    public bool LibrariesFlagAutoSwitch { get; set; } = true;
    public bool ActivateAdvancedSearch { get; set; } = true;
    protected int WordsCount { get; set; }
    protected bool IsAutoWildcardNavigationFilter => true;
    protected int InstantItemsLimit => 100;
    protected virtual bool InstantItemsAllowed => false;

    public virtual void ConsumePresentableItems(GotoItemsProviderModel itemsModel, int itemsCount, GotoItemsConsumer itemsConsumer)
    {
      var state = new State(itemsModel.FilterString, itemsModel.IsSearchingInLibs, new GotoContext(), itemsConsumer);
      ProcessSearchStep(itemsCount, state, new NavigationProviderFilter(false));
    }

    protected virtual void ProcessSearchStep(int itemsCount, State s, INavigationProviderFilter navfilter) =>
      s.Consume(DoCustomInstantItemsProcessing(s, navfilter), GotoByNameController.AddItemsBehavior.Append);

    protected virtual IReadOnlyList<PresentableGotoItem> DoCustomInstantItemsProcessing(State s, INavigationProviderFilter navfilter) =>
      Array.Empty<PresentableGotoItem>();

    protected virtual bool AutoActivateAdvancedSearch(bool containingScopeNotEmpty, INavigationProviderFilter navfilter, GotoItemsProviderModel itemsModel) =>
      ActivateAdvancedSearch && !containingScopeNotEmpty;

    /// <summary>The words of a filter, split at spaces and dots; the last is empty when the filter ends with one.</summary>
    protected List<string> AnalyzeFilterForWords(string filter) => new List<string>(filter.Split(' ', '.'));

    protected bool IsAcceptedByIgnoreFilter(IOccurrence occurrence) => occurrence != null;
  }
}
