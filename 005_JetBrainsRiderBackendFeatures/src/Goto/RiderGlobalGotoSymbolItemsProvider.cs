/*
 * Produces global symbol search results only from the solution's fully-qualified-name provider,
 * shown as instant items at the head of the list. Each search step splits the filter into words.
 * Only when there are two or more words does it call DoCustomInstantItemsProcessing. That method
 * builds a solution scope and a case-sensitive matcher, then filters, caps and merges the found
 * occurrences before the step hands them to the search state.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ProvidersAPI.ChainedProviders;
using JetBrains.MelbeTra.Features.Navigation.Goto.GotoProviders;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGlobalGotoSymbolItemsProvider : RiderGotoSymbolItemsProvider
  {
    public RiderGlobalGotoSymbolItemsProvider([NotNull] Lifetime lifetime, [NotNull] ISolution solution,
      bool enableMulticore) : base(lifetime, solution, enableMulticore)
    {
      LibrariesFlagAutoSwitch = false;
    }

    protected override bool InstantItemsAllowed => true;

    protected override void ProcessSearchStep(int itemsCount,
      GotoItemsProviderBase<IGotoSymbolProvider, IChainedSymbolProvider, IInstantGotoProvider>.State s,
      INavigationProviderFilter navfilter)
    {
      // Set first, so this step is the last pass for the current filter whether or not it yields
      // instant items.
      s.AnotherSearchRequired = false;
      var words = AnalyzeFilterForWords(s.FilterString.TrimEnd(' '));
      WordsCount = words.Count;
      if (words.Count > 1 || navfilter.IsEnabled && IsAutoWildcardNavigationFilter)
        words[words.Count - 1] = words[words.Count - 1] == string.Empty ? "*" : words[words.Count - 1];
      var resultItems = new List<PresentableGotoItem>();
      // A single-word filter yields nothing from this step. With two or more words, the FQN
      // matches are placed at the start of the list.
      if (InstantItemsAllowed && words.Count > 1)
      {
        resultItems.AddRange(DoCustomInstantItemsProcessing(s, navfilter));
        s.Consume(resultItems, GotoByNameController.AddItemsBehavior.InstantAtStart);
      }
    }

    protected override IReadOnlyList<PresentableGotoItem> DoCustomInstantItemsProcessing(GotoItemsProviderBase<IGotoSymbolProvider, IChainedSymbolProvider, IInstantGotoProvider>.State s,
      INavigationProviderFilter navfilter)
    {
      // SingleOrDefault returns null when no such provider is registered and throws if more than
      // one is.
      var fqnInstantProvider = Solution.GetComponent<GotoProvidersManager>().GetAllGotoProviders<ClrGotoByFqnProvider>().SingleOrDefault();

      if (fqnInstantProvider == null)
      {
        Log.Error("Could not find ClrGotoByFqnProvider!!");
        return ImmutableList<PresentableGotoItem>.Empty;
      }

      var scope = new SolutionNavigationScope(Solution, s.IsSearchingInLibs, navfilter);
      // The whole filter string, not the split words, is matched case-sensitively with no typo
      // correction.
      var wholeWordMatcher = MatcherFactory.Create(s.FilterString, IdentifierMatchingStyle.Case_sensitive,
        TypoCorrectionType.None);
      // Exceptions other than cancellation are logged rather than thrown to the caller. The null
      // check below then returns an empty list.
      var matchingOccurrences = Logger.CatchButOperationCanceledException(() =>
        fqnInstantProvider.GetMatchingOccurrences(wholeWordMatcher, scope, s.Context));

      if (matchingOccurrences == null)
        return ImmutableList<PresentableGotoItem>.Empty;

      var presentableGotoItems = new List<PresentableGotoItem>();

      foreach (var pair in matchingOccurrences)
        if (pair.First != null && IsAcceptedByIgnoreFilter(pair.First))
        {
          var presentableGotoItem =
            new PresentableGotoItem(pair.First, pair.Second, fqnInstantProvider, true);
          presentableGotoItems.Add(presentableGotoItem);
        }

      // Keeps only the first InstantItemsLimit items: with a limit of 50 and 70 matches,
      // RemoveRange(50, 20) drops the last 20.
      if (presentableGotoItems.Count > InstantItemsLimit)
        presentableGotoItems.RemoveRange(InstantItemsLimit, presentableGotoItems.Count - InstantItemsLimit);
      myGotoMerger.MergeItems(presentableGotoItems);
      return presentableGotoItems;
    }

    /// <summary>
    /// Always false, so this global symbol search never switches to advanced search on its own.
    /// </summary>
    protected override bool AutoActivateAdvancedSearch(bool containingScopeNotEmpty,
      INavigationProviderFilter navfilter,
      GotoItemsProviderModel itemsModel)
    {
      return false;
    }
  }
}
