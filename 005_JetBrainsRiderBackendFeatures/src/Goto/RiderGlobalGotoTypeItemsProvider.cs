/*
 * Produces global type search results only from the solution's fully-qualified-name provider,
 * shown as instant items at the head of the list. Each search step splits the filter into words.
 * With two or more words it calls DoCustomInstantItemsProcessing, which matches the whole filter
 * case-sensitively, then filters, caps and merges the occurrences. Only those whose declared
 * element is a type are returned.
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
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Features.Navigation.Goto.GotoProviders;
using JetBrains.MelbeTra.Psi;
using JetBrains.Text;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Goto
{
  public class RiderGlobalGotoTypeItemsProvider : GotoTypeItemsProvider
  {
    public RiderGlobalGotoTypeItemsProvider(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] string sDeclaredElementKindDisplayName,
      bool enableMulticore = false) : base(lifetime, solution, sDeclaredElementKindDisplayName, enableMulticore)
    {
    }

    protected override bool InstantItemsAllowed => true;

    protected override void ProcessSearchStep(int itemsCount,
      GotoItemsProviderBase<IGotoTypeProvider, IChainedNamespacesProvider, IInstantGotoProvider>.State s,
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
      // With a single word the step adds nothing. Otherwise the FQN results are placed before any
      // other items.
      if (InstantItemsAllowed && words.Count > 1)
      {
        resultItems.AddRange(DoCustomInstantItemsProcessing(s, navfilter));
        s.Consume(resultItems, GotoByNameController.AddItemsBehavior.InstantAtStart);
      }
    }

    protected override IReadOnlyList<PresentableGotoItem> DoCustomInstantItemsProcessing(GotoItemsProviderBase<IGotoTypeProvider, IChainedNamespacesProvider, IInstantGotoProvider>.State s,
      INavigationProviderFilter navfilter)
    {
      // SingleOrDefault yields null when no such provider is registered and throws if several are.
      var fqnInstantProvider = Solution.GetComponent<GotoProvidersManager>().GetAllGotoProviders<ClrGotoByFqnProvider>().SingleOrDefault();

      if (fqnInstantProvider == null)
      {
        Log.Error("Could not find ClrGotoByFqnProvider!!");
        return ImmutableList<PresentableGotoItem>.Empty;
      }

      // The scope carries the libraries flag from the search state and the navigation filter into
      // the lookup.
      var scope = new SolutionNavigationScope(Solution, s.IsSearchingInLibs, navfilter);
      var wholeWordMatcher = MatcherFactory.Create(s.FilterString, IdentifierMatchingStyle.Case_sensitive,
        TypoCorrectionType.None);
      // Failures other than cancellation are logged here, and the null check below turns them into
      // an empty list.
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

      // Caps the list at InstantItemsLimit by dropping items from the end, e.g. 70 items with a
      // limit of 50 leaves the first 50.
      if (presentableGotoItems.Count > InstantItemsLimit)
        presentableGotoItems.RemoveRange(InstantItemsLimit, presentableGotoItems.Count - InstantItemsLimit);
      myGotoMerger.MergeItems(presentableGotoItems);
      // The cap and merge above run before this type filter, so the result can hold fewer than
      // InstantItemsLimit items even when more types matched.
      return presentableGotoItems.Where(it=>it.Occurrence.GetDeclaredElement() is ITypeElement).ToList();
    }
  }
}
