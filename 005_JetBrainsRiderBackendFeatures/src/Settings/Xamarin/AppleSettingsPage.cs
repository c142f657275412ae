/*
 * Builds the Apple Platforms options page, which edits the Xcode path and the codesign-key
 * suggestion flag stored in XamarinSettings. On macOS the constructor builds a combo box of
 * discovered Xcode installations and a Custom browse button. On other platforms it shows a plain
 * text box bound straight to the same XcodePath entry. In the combo box case, a Property holds the
 * selected installation, and a change handler writes it back to the settings context. The handler
 * stores an empty string for the system installation, so an empty stored path selects the system
 * Xcode again when the page reopens.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.PersistentMappedSettings;
using JetBrains.DataFlow;
using JetBrains.HabitatDetector;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Discovering;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Rider.Backend.Features.Dialog;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
  [OptionsPage(PID, "Apple Platforms", typeof(CommonThemedIcons.Debug), ParentId = "RiderOptionsPage", NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.ApplePlatformsOptionPageTitle))]
  public class AppleSettingsPage : BeSimpleOptionsPage
  {
    private const string PID = "AppleSettingsPage";
    public AppleSettingsPage(
      Lifetime lifetime,
      OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, RiderDialogHost fileDialogs)
            : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      // Discovery and folder browsing run only on macOS; on every other platform the path is
      // edited as free text.
      if (PlatformUtil.RuntimePlatform == JetPlatform.MacOsX)
        InitXcodePath(lifetime, fileDialogs);
      else
        InitPlainXcodePath(lifetime);
      this.AddBoolOption<XamarinSettings>((Expression<Func<XamarinSettings, bool>>) (key => key.IosSuggestUpdateCodesignKey),
                                              new RichText(Strings.AlwaysSuggestToUpdateCodesignKey_Text),
                                              null, false);
    }

    private void InitXcodePath(Lifetime lifetime, RiderDialogHost dialogs)
    {
      var xcodePathEntry = OptionsSettingsSmartContext.Schema.GetScalarEntry((XamarinSettings key) => key.XcodePath);

      // The list is filled from discovery once, when the page is built. Later entries, from the
      // stored path or the browse button, are appended to it so the combo box can show them.
      var xCodeInstallations = new ListEvents<XCodeInstallation>(lifetime, "XCodeInstallationListEvents", XCodeDiscoverUtil.Discover().ToList(), false);

      var initialXcodePath = FileSystemPath.TryParse((String)OptionsSettingsSmartContext.GetValue(xcodePathEntry));
      // An empty stored path means the system Xcode, so the first installation flagged IsSystem is
      // chosen; otherwise it is the one whose Root equals the stored path. Either lookup yields
      // null when nothing matches.
      var xcodeInstallation = initialXcodePath.IsEmpty ? xCodeInstallations.FirstOrDefault((XCodeInstallation x) => x.IsSystem) :
        xCodeInstallations.FirstOrDefault((XCodeInstallation x) => x.Root == initialXcodePath);
      // A stored custom path that discovery did not list is probed directly and added to the list,
      // so the combo box can still show the saved choice.
      if (xcodeInstallation == null && !initialXcodePath.IsEmpty)
      {
        xcodeInstallation = XCodeDiscoverUtil.DiscoverInFolder(initialXcodePath);
        xCodeInstallations.Add(xcodeInstallation);
      }

      var xcodeInstallationProperty = new Property<XCodeInstallation>(lifetime, "XCodeInstallation", xcodeInstallation);
      xcodeInstallationProperty.Change.Advise(lifetime, v =>
      {
        // Change events that carry no new value are ignored, so the stored path is only written
        // for an actual selection.
        if (!v.HasNew)
          return;
        // Example: choosing the system install stores "", while choosing one rooted at
        // /Applications/Xcode-beta.app stores that full path.
        var path = v.New.IsSystem ? string.Empty: v.New.Root.FullPath;
        OptionsSettingsSmartContext.SetValue(xcodePathEntry, path);
      });


      var xcode11PresenterConvertor = new PresentComboItem<XCodeInstallation, RichText>((Lifetime l, XCodeInstallation x, ComboItemProperties _) => x.Present());
      var grid = BeControls.GetSpanGrid("auto,*,auto", BeMarginType.SUBGROUP);
      var xCode11Combobox = xcodeInstallationProperty.GetBeComboBox(lifetime, xCodeInstallations, xcode11PresenterConvertor);
      // The browse dialog starts in /Applications. A picked folder is probed and selected, and it
      // is appended to the list only when no equal entry is already there, so repeated picks of
      // the same folder do not add duplicate items.
      var button = GetFileOrDirectoryPathSelectionButton(Strings.Custom_Text.GetBeLabel(), lifetime, dialogs,
        initialPath: FileSystemPath.Parse("/Applications"),
        onFinished: (path) =>
        {
          var discoverInFolder = XCodeDiscoverUtil.DiscoverInFolder(path);
          if (xCodeInstallations.FirstOrDefault((XCodeInstallation x) => x.Equals(discoverInFolder)) != null)
            xcodeInstallationProperty.Value = discoverInFolder;
          else
          {
            xCodeInstallations.Add(discoverInFolder);
            xcodeInstallationProperty.Value = discoverInFolder;
          }
        });
      button.Tooltip.Value = Strings.Browse_TooltipText;

      // The labelled combo box spans two of the three grid columns and the button takes the third.
      grid.AddColumnElementsToNewRow(BeSizingType.FILL, true, (xCode11Combobox.WithDescription(Strings.XcodePath_Text, lifetime), 2), (button, 1));

      AddControl(grid);
      
      AddText(XCodeValidator.XCodeSelectMessage);
      AddSpacer();
    }

    private void InitPlainXcodePath(Lifetime lifetime)
    {
      var xcodePathEntry = OptionsSettingsSmartContext.Schema.GetScalarEntry((XamarinSettings key) => key.XcodePath);
      var xcodePathProperty = OptionsSettingsSmartContext.GetValueProperty<string>(lifetime, xcodePathEntry, null);
      AddControl(xcodePathProperty.GetBeTextBox(lifetime).WithDescription(Strings.XcodePath_Text, lifetime));
    }


    /// <summary>
    /// Wraps a button whose click opens the folder-or-file browser. onFinished runs only when the
    /// dialog returns a non-empty path, so a cancelled dialog changes nothing.
    /// </summary>
    private static BeButton GetFileOrDirectoryPathSelectionButton(
      [NotNull] BeAbstractText content,
      [NotNull] Lifetime lifetime,
      [NotNull] RiderDialogHost dialogs,
      [CanBeNull] FileSystemPath initialPath = null,
      BeButtonStyle style = BeButtonStyle.DEFAULT,
      [CanBeNull] Action<FileSystemPath> onFinished = null,
      [NotNull] string id = "")
    {
      return BeControls.GetButton(content, lifetime, () =>
      {
        var fileSystemPath = dialogs.BrowseForFolderOrFile(Strings.SelectPath_Caption, initialPath);
        if (!fileSystemPath.IsNullOrEmpty())
        {
          onFinished?.Invoke(fileSystemPath);
        }
      }, style, id);
    }
  }
}
