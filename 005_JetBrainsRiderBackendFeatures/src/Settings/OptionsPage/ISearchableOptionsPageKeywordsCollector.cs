/*
 * Collects search keywords for options pages: applicability is tested on the page, and collection
 * runs on its searchable form.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.Options;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage;

internal interface ISearchableOptionsPageKeywordsCollector
{
  bool IsApplicable([NotNull] IOptionsPage page);

  SearchableKeywords CollectKeywords(
    [NotNull] ISearchablePage page
  );
}
