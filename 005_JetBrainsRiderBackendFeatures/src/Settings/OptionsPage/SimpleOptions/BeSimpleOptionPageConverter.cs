/*
 * Turns BeSimpleOptionsPage instances into option page content by wrapping the page's Content
 * control.
 */
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  [ShellComponent]
  public class BeSimpleOptionPageConverter: IOptionPageConverter
  {
    public int Priority { get { return 100; }}

    public bool IsApplicable(IOptionsPage page)
    {
      return page is BeSimpleOptionsPage;
    }

    /// <summary>
    /// The cast throws for any other page type, so Convert relies on IsApplicable having returned
    /// true for this page.
    /// </summary>
    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var beSimpleOptionsPage = (BeSimpleOptionsPage)page;
      var content = beSimpleOptionsPage.Content;
      return new BeSimpleOptionsPageContent(content);
    }
  }
}
