// Stand-in for the vendor platform's options page in a dialog: the page, made once when first
// asked, for the dialog's lifetime.
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsPageInOptionsContextAutomation
  {
    private readonly Lifetime myLifetime;
    private readonly OptionsPagesHost myPagesHost;

    public OptionsPageInOptionsContextAutomation(Lifetime lifetime, OptionsPageModel model, OptionsPagesHost pagesHost)
    {
      myLifetime = lifetime;
      OptionsPageModel = model;
      myPagesHost = pagesHost;
    }

    public OptionsPageModel OptionsPageModel { get; }
    public IOptionsPage CreatedPage { get; private set; }

    public IOptionsPage GetOrCreateOptionsPage() => CreatedPage ??= myPagesHost.CreatePage(myLifetime, OptionsPageModel.Id);
  }
}
