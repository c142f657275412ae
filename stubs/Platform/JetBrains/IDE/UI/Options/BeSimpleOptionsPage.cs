// Stand-in for the vendor platform's BeSimpleOptionsPage: the base of an options page that the
// IDE's frontend draws from the controls the page adds. A plain host: the page holds its context.
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.IDE.UI.Options
{
  public class BeSimpleOptionsPage
  {
    public BeSimpleOptionsPage(Lifetime lifetime, JetBrains.Application.UI.Options.OptionsDialog.OptionsDialog.OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, bool wrapInScrollablePanel = false)
    {
      Lifetime = lifetime;
      OptionsSettingsSmartContext = optionsSettingsSmartContext;
    }

    public Lifetime Lifetime { get; }
    public OptionsSettingsSmartContext OptionsSettingsSmartContext { get; }
  }
}
