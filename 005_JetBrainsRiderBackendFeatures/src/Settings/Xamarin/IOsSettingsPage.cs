/*
 * Defines the iOS page under Rider's options tree. It holds a folder chooser for the Xcode path,
 * indented under its label, and a checkbox for always suggesting a Codesign Key update, both bound
 * to XamarinSettings entries.
 */
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
  [OptionsPage(PID, "iOS", typeof(CommonThemedIcons.Debug), ParentId = "RiderOptionsPage")]
  public class IOsSettingsPage : BeSimpleOptionsPage
  {
    private const string PID = "iOSSettingsPage";

    public IOsSettingsPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, IconHostBase iconHostBase,
      Application.UI.Controls.FileSystem.ICommonFileDialogs fileDialogs, XamarinSettingsProvider xamarinSettingsProvider) : base(lifetime,
      optionsPageContext, optionsSettingsSmartContext, false)
    {
      AddText("Xcode path:");
      // The Indent scope ends at the closing brace, so only the folder chooser is indented and the
      // checkbox goes back to the page margin.
      using (Indent())
      {
        AddFolderChooserOption((XamarinSettings key) => key.XcodePath, XamarinSettings.PathId);
      }

      AddBoolOption((XamarinSettings key) => key.IosSuggestUpdateCodesignKey,
        new RichText("Always suggest to update Codesign Key"));
    }
  }
}
