// Stand-in for the vendor platform's CustomSimpleOptionsPage: a simple options page that its subclass
// fills with options (and texts) over the settings that it edits.
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public class CustomSimpleOptionsPage : SimpleOptionsPage
  {
    private readonly Lifetime myLifetime;

    public CustomSimpleOptionsPage(Lifetime lifetime, OptionsSettingsSmartContext optionsSettingsSmartContext)
    {
      myLifetime = lifetime;
      OptionsSettingsSmartContext = optionsSettingsSmartContext;
    }

    public OptionsSettingsSmartContext OptionsSettingsSmartContext { get; }

    public void AddRichText(JetBrains.UI.RichText.RichText text) => OptionEntities.Add(new RichTextOptionViewModel(myLifetime, text));
  }
}
