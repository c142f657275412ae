/*
 * Chooses how an options page becomes protocol content. Converters are tried in ascending
 * Priority, and the first applicable one builds the content. In keywords-only mode, a converter
 * that is not an IOptionsPageConverterAlsoForKeywords is not called, and an empty simple page is
 * returned instead.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  [ShellComponent]
  internal class PageConverter
  {
    private readonly IEnumerable<IOptionPageConverter> myConverters;

    public PageConverter(IEnumerable<IOptionPageConverter> converters)
    {
      myConverters = converters.OrderBy(x => x.Priority);
    }

    internal OptionsPageContentBase CreatePageContent(Lifetime lifetime, IOptionsPage page, bool keywordsOnly)
    {
      // NotNull fails, with the page in its message, when no converter applies; CanConvert reports
      // that case in advance.
      var converter = myConverters.FirstOrDefault(x => x.IsApplicable(page)).NotNull($"can't find converter for {page}");
      if (!keywordsOnly || converter is IOptionsPageConverterAlsoForKeywords)
        return converter.Convert(lifetime, page);
      return new SimpleOptionsPageContent(new List<SimpleOption>());
    }

    public bool CanConvert(IOptionsPage page) => myConverters.Any(x => x.IsApplicable(page));
  }
}
