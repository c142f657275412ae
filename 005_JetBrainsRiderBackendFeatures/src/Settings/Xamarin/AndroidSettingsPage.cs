/*
 * Builds the Android options page: folder choosers for the SDK, JDK and NDK paths stored in
 * XamarinSettings, a link that installs an SDK and writes its path into the setting, and two
 * Xamarin.Android toggles. Each chooser's suggestion list comes from the matching
 * AndroidKitsHelper method and is enumerated eagerly with ToList while the page is constructed, so
 * all registry and folder probing happens at that moment. An empty result only leaves the
 * suggestion list empty. Defaults come from the provider's TryGetDefault methods and are read
 * lazily through getDefaultPathString.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.PathActions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Platform.UIAutomation;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
  /// <summary>
  /// Registers the page under the RiderOptionsPage parent with PID as its id; the displayed title
  /// is taken from the Strings resource.
  /// </summary>
  [OptionsPage(AndroidSettingsPage.PID, "Android", typeof(JetBrains.Application.UI.Icons.CommonThemedIcons.CommonThemedIcons.Debug),
    ParentId = "RiderOptionsPage", NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.AndroidOptionPageTitle))]
  public class AndroidSettingsPage : BeSimpleOptionsPage
  {
    public const string PID = nameof(AndroidSettingsPage);

    /// <summary>
    /// Controls appear in the order they are added here, so the sequence of calls below is the
    /// on-screen layout.
    /// </summary>
    public AndroidSettingsPage(Lifetime lifetime, [NotNull] OptionsDialog.OptionsPageContext optionsPageContext, [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext, ICommonFileDialogs commonFileDialogs, IconHostBase iconHostBase, XamarinSettingsProvider xamarinSettingsProvider)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      AddHeader("Android");

      AddText(Strings.AndroidSDKLocation_Text_Text, BeFontSize.None);
      // Controls added while this scope is open are indented under the preceding text.
      using (Indent())
      {
        // A separate property bound to the AndroidSdkPath setting lets the install callback write
        // that setting; the binding lasts for the page Lifetime.
        var stringPathProperty = new Property<string>(Lifetime, "BeSimpleOptionsPage.AddFileChooserOption.String.AndroidSdk");
        var scalarEntry = OptionsSettingsSmartContext.Schema.GetScalarEntry((XamarinSettings key) =>key.AndroidSdkPath);
        OptionsSettingsSmartContext.SetBinding(Lifetime, scalarEntry, stringPathProperty);
        // FileMustExist and DirectoryMustExist are passed with the Warning state, so a path that
        // fails them is flagged as a warning.
        AddFolderChooserOption((XamarinSettings key) =>key.AndroidSdkPath, "AndroidSdk", FileSystemPath.Empty, iconHostBase, commonFileDialogs, xamarinSettingsProvider.AndroidKitsHelper.GetAllAndroidSdks().Select(sdkPath => FileSystemPath.TryParse(sdkPath)).ToList(), null, (BeSimplePathValidationRules.FileMustExist | BeSimplePathValidationRules.DirectoryMustExist, ValidationStates.Warning), getDefaultPathString: () => FileSystemPath.TryParse(xamarinSettingsProvider.TryGetDefaultAndroidSdkPath()));
        var linkButton = BeControls.GetLinkButton(Strings.InstallNew_Text, lifetime, () =>
        {
          // Subscribes once to the install result within the page lifetime; if the result carries
          // an error, the SDK path setting is left unchanged.
          xamarinSettingsProvider.InstallAndroidSdk().Result.AdviseOnce(lifetime, result =>
          {
            if (result.Error != null) return;
            //We need point property manually because SetBinding doesn't support two ways for uri
            stringPathProperty.SetValue(result.Unwrap());
          });
        }, "InstallAndroidSdkLinkControl");
        // Added inside the indent, so the link sits below the SDK chooser.
        AddControl(linkButton);
      }

      AddText(Strings.JavaDevelopmentKitLocation_Text_Text, BeFontSize.None);
      using (Indent())
      {
        // The JDK chooser gets the same existence rules and warning state as the SDK chooser.
        AddFolderChooserOption((XamarinSettings key) =>key.JavaDevelopmentKitPath, "Jdk", FileSystemPath.Empty, iconHostBase, commonFileDialogs, xamarinSettingsProvider.AndroidKitsHelper.GetAllJdks().Select(jdkPath => FileSystemPath.TryParse(jdkPath)).ToList(), null, (BeSimplePathValidationRules.FileMustExist | BeSimplePathValidationRules.DirectoryMustExist, ValidationStates.Warning), getDefaultPathString: () => FileSystemPath.TryParse(xamarinSettingsProvider.TryGetDefaultJavaHomePath()));
      }

      AddText(Strings.AndroidNDKLocation_Text_Text, BeFontSize.None);
      using (Indent())
      {
        // Unlike the SDK and JDK choosers, this one receives no validation rules, so the NDK path
        // gets no existence warning.
        AddFolderChooserOption((XamarinSettings key) => key.AndroidNdkPath, "AndroidNdk", FileSystemPath.Empty, iconHostBase, commonFileDialogs, xamarinSettingsProvider.AndroidKitsHelper.GetAllAndroidNdks().Select(ndkPath => FileSystemPath.TryParse(ndkPath)).ToList(), null, null, getDefaultPathString: () => FileSystemPath.TryParse(xamarinSettingsProvider.TryGetDefaultAndroidNdkPath()));
      }

      AddHeader(Strings.XamarinAndroid_Header_Text);
      // Both toggles bind directly to boolean XamarinSettings entries and have no extra
      // description.
      AddBoolOption((XamarinSettings key) =>key.AndroidPreserveDataAndCacheBetweenDeploys, new RichText(Strings.PreserveDataCacheBetweenApplication_Text), null);
      AddBoolOption((XamarinSettings key) =>key.AndroidUseManagedDesignTimeResourceGenerator, new RichText(Strings.UseManagedDesignTimeResourceGenerator_Text), null);
    }
  }
}
