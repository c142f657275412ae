/*
 * Converts a composite options page by running each of its child pages through the shared
 * PageConverter and wrapping the results in one composite content object. It claims a page, at
 * priority 10, only when every child page has an applicable converter.
 */
using System;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionPages;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  [ShellComponent]
  internal class CompositeOptionPageConverter : IOptionPageConverter
  {
    private readonly ILogger myLogger;
    private readonly Lazy<PageConverter> myPageConverter;

    public CompositeOptionPageConverter(ILogger logger)
    {
      myLogger = logger;
      // The PageConverter is fetched from the shell on the first read of the PageConverter
      // property, not when this component is constructed.
      myPageConverter = new Lazy<PageConverter>(() => Shell.Instance.GetComponent<PageConverter>());
    }

    public PageConverter PageConverter => myPageConverter.Value;
    public int Priority => 10;

    public bool IsApplicable(IOptionsPage page)
    {
      // A composite with no child pages also qualifies, because All returns true on an empty
      // sequence.
      return page is CompositeOptionPage composite && composite.Pages.All(it => PageConverter.CanConvert(it));
    }

    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var pageConverter = PageConverter;
      var composite = (page as CompositeOptionPage).NotNull("page as CompositeOptionPage");
      // Each child page is built with keywordsOnly set to false, whatever mode the outer request
      // used.
      var pages = composite.Pages.ToList().Select(it => pageConverter.CreatePageContent(lifetime, it, false)).ToList();
      return new CompositeOptionsPageContent(pages);
    }
  }
}
