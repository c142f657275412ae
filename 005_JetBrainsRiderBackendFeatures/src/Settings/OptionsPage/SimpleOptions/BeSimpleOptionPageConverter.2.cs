/*
 * A shell component that turns a BeSimpleOptionsPage into a BeSimpleOptionsPageContent wrapping
 * that page's Content. IsApplicable must accept the page before Convert is called, because Convert
 * casts without checking.
 */
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.SimpleOptions
{
  [ShellComponent]
  public class BeSimpleOptionPageConverter : IOptionPageConverter
  {
    public int Priority => 100;

    public bool IsApplicable(IOptionsPage page) => page is BeSimpleOptionsPage;

    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var content = ((BeSimpleOptionsPage)page).Content;
      return new BeSimpleOptionsPageContent(content);
    }
  }
}
