using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Components.UIApplication;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util.RichText;

namespace JetBrains.Rider.Backend.Features.SafeCode.Settings;

[OptionsPage(PageId, "SafeCode", null, NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.SafeCode_Options_Name))]
public class RiderSafeCodeOptionsPage : BeSimpleOptionsPage
{
    private const string PageId = "SafeCodeOptionsPage";
    private const string NuGetLicencesReadMoreUrl = "https://learn.microsoft.com/en-us/nuget/reference/nuspec#license";
        
    public RiderSafeCodeOptionsPage(Lifetime lifetime,
        OptionsPageContext optionsPageContext,
        UIApplication uiApplication,
        [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext,
        bool wrapInScrollablePanel = false)
        : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
    {
        // The flag is read only here, at construction; when it is false, no header, grid or links
        // are added to the page.
        if (!RiderSafeCodeRegistryUtil.IsSafeCodeEnabled)
        {
            AddRegistryDisabledMessage();
            return;
        }
        
        AddHeader(Strings.SafeCode_Options_PackageLicense_LicenseHeaderText);

        var settingsStore = OptionsSettingsSmartContext;
        var settingsIndexedEntry = OptionsSettingsSmartContext.Schema
            .GetIndexedEntry<RiderSafeCodeSettings, string, SpdxLicenseStatus>(s => s.SpdxLicenseStatusList);
        // The list is built once, so the grid has one row per licence key present in settings when
        // the page was constructed.
        var licenseList = settingsStore.EnumIndexedValues(settingsIndexedEntry, null)
            .Select(entry => new KeyValuePair<string, SpdxLicenseStatus>((string) entry.Key, (SpdxLicenseStatus) entry.Value))
            .ToList();

        // Both columns use star sizing, so they split the available width equally; their order
        // must match the two controls each row returns.
        var treeConfiguration = new TreeConfiguration(
            (Strings.SafeCode_Options_PackageLicense_LicenseStatusList_LicenceIdColumnName, BeControls.GetUnitSize(BeSizingType.Star), BeAlignment.Center),
            (Strings.SafeCode_Options_PackageLicense_LicenseStatusList_DiagnosticsStatusColumnName, BeControls.GetUnitSize(BeSizingType.Star), BeAlignment.Center)
            );
        // Each row factory returns exactly two controls, link then combo box, in column order.
        var treeGrid = licenseList.GetBeList(lifetime, (lt, entry, _) =>
        {
            var licenseId = entry.Key;
            var licenseLink = BeControls.GetLinkButton(licenseId, lifetime, () =>
            {
                uiApplication.OpenUri($"https://spdx.org/licenses/{licenseId}.html");
            });
            
            // The property starts at the stored status, so the combo box shows the current
            // setting.
            var status = new Property<SpdxLicenseStatus>("RiderSafeCodeOptionsPage.License.Status", entry.Value);
            // The subscription lives as long as the row's lifetime, and each change writes the new
            // status under the row's licence key.
            status.Change.Advise_NoAcknowledgement(lt, args => {
                settingsStore.SetIndexedValue((RiderSafeCodeSettings s) => s.SpdxLicenseStatusList, entry.Key, args.New);
            });
            // Combo items come from the enum's values, each labelled by its member name.
            var statusCombobox = status.GetBeComboBoxFromEnum(lt, (_, status, _) => status.ToString());

            return [licenseLink, statusCombobox];
        }, treeConfiguration);
        
        using (Indent())
        {
            AddText(Strings.SafeCode_Options_PackageLicense_LicenseStatusList_Description);
            AddLinkButton("RiderSafeCodeOptionsPage.License.ReadMore.Link",
                label: Strings.SafeCode_Options_PackageLicense_LicenseStatusList_ReadMoreLink,
                handler: () =>
                {
                    uiApplication.OpenUri(NuGetLicencesReadMoreUrl);
                });
            
            AddControl(treeGrid, true);
        }
    }

    /// <summary>
    /// The message is formatted with the registry key so the reader knows which flag to turn on,
    /// then converted from simple markdown to rich text.
    /// </summary>
    private void AddRegistryDisabledMessage()
    {
        var richText = RichTextFromSimpleMarkdown.Convert(Strings.SafeCode_Options_RegistryFlagDisabledMessage.Format(RiderSafeCodeRegistryUtil.RegistryKey));
        AddRichText(richText);
    }
}
