/*
 * Builds the search keywords for an options page. A page that is not an ISearchablePage gets a
 * list holding only one fixed keyword. A searchable page goes to the first registered collector
 * that accepts it. Otherwise, each of its keyword collections is flattened by
 * RiderSettingsUtil.TraverseKeyword and the same fixed keyword is appended.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  [ShellComponent]
  internal class RiderOptionsPageKeywordsCollector
  {
    [NotNull] [ItemNotNull] private readonly IEnumerable<ISearchableOptionsPageKeywordsCollector> myCollectors;


    public RiderOptionsPageKeywordsCollector([NotNull] [ItemNotNull] IEnumerable<ISearchableOptionsPageKeywordsCollector> collectors)
    {
      myCollectors = collectors;
    }

    public SearchableKeywords CollectKeywords([NotNull] IOptionsPage page)
    {
      var searchablePage = page as ISearchablePage;
      if (searchablePage is null)
      {
        return new DefaultSearchableKeywords(new List<string>{"iddqd"});
      }
      // Collectors are tried in the order they were injected; no priority sorting happens here,
      // unlike in PageConverter.
      var possibleCollector = myCollectors.FirstOrDefault(possibleCollector => possibleCollector.IsApplicable(page));
      return possibleCollector is null ?
        CollectKeywordsInADefaultWay(searchablePage)
        : possibleCollector.CollectKeywords(searchablePage);
    }


    private static SearchableKeywords CollectKeywordsInADefaultWay([NotNull] ISearchablePage searchablePage)
    {
      var keywordsList = new List<string>();
      foreach (var keywordsCollection in searchablePage.GetKeywords().Keywords)
      {
        RiderSettingsUtil.TraverseKeyword(keywordsCollection, keywordsList);
      }
      // The fixed keyword is added only on this default path; a matching custom collector's result
      // is returned unchanged.
      keywordsList.Add("iddqd");
      return new DefaultSearchableKeywords(keywordsList);
    }
  }
}
