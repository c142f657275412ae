/*
 * Defines the NuGet settings page, shown under the Rider options page. The constructor fills it in
 * a fixed order: a header, then the options that belong to it, for Search, Install and Update,
 * Uninstall, Restore, Package Management and Credential Providers. Each option is bound through a
 * lambda expression to one NuGetOptions setting, so the page reads and writes that setting. A last
 * Internal section is added only when the product runs in internal mode.
 */
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.StdApplicationUI;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.Rider.Backend.Resources;
using JetBrains.UI.RichText;
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.Rider.Backend.Features.NuGet.Options
{
    /// <summary>
    /// The page is registered under PID and placed beneath the Rider options page; its visible
    /// title comes from the Strings resource entry named here, not from the literal "NuGet".
    /// </summary>
    [OptionsPage(PID, "NuGet", typeof(CommonThemedIcons.Abort), ParentId = "RiderOptionsPage", NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.NuGetOptionPageTitle))]
    public class RiderNuGetOptionsPage : SimpleOptionsPage
    {
        /// <summary>
        /// The attribute above uses this constant as the page id, so other code can refer to this
        /// page by the same value.
        /// </summary>
        public const string PID = "RiderNuGetOptionsPage";
        
        public RiderNuGetOptionsPage(Lifetime lifetime,
                                     [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext,
                                     ProductConfigurations prodconf,
                                     OpensUri opensUri)
            : base(lifetime, optionsSettingsSmartContext)
        {
            AddHeader(Strings.Search_Header_Text);
            // The lambda is passed as an expression, not run; the page uses it to find which
            // NuGetOptions property the checkbox reads and writes.
            AddBoolOption((NuGetOptions s) => s.IncludePrerelease, Strings.IncludePrerelease_BoolOption_Text,
                          Strings.IncludePrereleaseVersionsOfPackages_BoolOption_ToolTip);
            AddBoolOption((NuGetOptions s) => s.IncludeUnlisted, Strings.IncludeUnlisted_BoolOption_Text,
                        Strings.IncludeUnlistedVersionsOfPackagesIn_BoolOption_ToolTip);
            AddBoolOption((NuGetOptions s) => s.SearchInAzureBlobs, Strings.SearchInDotnetfeedBlobFeeds_BoolOption_Text,
                        Strings.EnablePackageSearchInAzureBlobsNuGet_BoolOption_ToolTip);

            // Headers and options appear on the page in the order they are added here, so moving a
            // call moves its control into a different section.
            AddHeader(Strings.InstallAndUpdate_Header_Text);

            // Each RadioOptionPoint pairs a DependencyBehavior value with a label and a tooltip;
            // the five points listed here are the only choices the combo offers.
            AddComboOption((NuGetOptions s) => s.DependencyBehavior, Strings.DependencyBehavior_Text,
                        new RadioOptionPoint(DependencyBehavior.Ignore, Strings.Ignore_Text, Strings.IgnoreDependenciesSkipsInstallingAny_ToolTip),
                        new RadioOptionPoint(DependencyBehavior.Lowest, Strings.Lowest_Text, Strings.LowestInstallsTheDependencyWithTheMinimal_ToolTip),
                        new RadioOptionPoint(DependencyBehavior.Highest, Strings.Highest_Text, Strings.HighestPatchInstallsTheVersionWithThe_ToolTip),
                        new RadioOptionPoint(DependencyBehavior.HighestMinor, Strings.HighestMinor_Text, Strings.HighestMinorInstallsTheVersionWithThe_ToolTip),
                        new RadioOptionPoint(DependencyBehavior.HighestPatch, Strings.HighestPatch_Text, Strings.HighestInstallsTheHighestAvailableVersion_ToolTip));

            // FileConflictAction is limited to prompting, skipping every conflicting file, or
            // overwriting every conflicting file.
            AddComboOption((NuGetOptions s) => s.FileConflictAction, Strings.FileConflictAction_Text,
                        new RadioOptionPoint(FileConflictAction.PromptUser, Strings.Prompt_Text, Strings.PromptInstructsNuGetToAskWhetherToKeep_ToolTip),
                        new RadioOptionPoint(FileConflictAction.IgnoreAll, Strings.IgnoreAll_Text, Strings.IgnoreAllInstructsNuGetToSkipOverwriting_ToolTip),
                        new RadioOptionPoint(FileConflictAction.OverwriteAll, Strings.OverwriteAll_Text, Strings.OverwriteAllInstructsNuGetToOverwrite_ToolTip));

            AddHeader(Strings.Uninstall_Header_Text);

            // The two uninstall options are separate settings, and this page does not tie one to
            // the other.
            AddBoolOption((NuGetOptions s) => s.RemoveDependencies, Strings.RemoveDependencies_BoolOption_Text,
                          Strings.WhenCheckedRemovesAnyDependentPackages_BoolOption_ToolTip);
            AddBoolOption((NuGetOptions s) => s.ForceRemove, Strings.ForceUninstallEvenIfThereAreDependencies_BoolOption_Text,
                          Strings.WhenCheckedUninstallsAPackageEvenIf_BoolOption_ToolTip);

            AddHeader(Strings.Restore_Header_Text);
            // Unlike AddComboOption, AddComboEnum receives no explicit list of choices here, only
            // the bound setting and a caption.
            AddComboEnum((NuGetOptions s) => s.ConfigRestoreEnabled, Strings.AllowRiderToRestoreMissingPackages_ComboEnum_Caption);
            AddComboEnum((NuGetOptions s) => s.ConfigRestoreAuto, Strings.AutomaticallyRestoreMissingPackages_ComboEnum_Caption);
            AddComboEnum((NuGetOptions s) => s.IntegratedRestoreEngine, Strings.PackageReferenceRestoreEngine_ComboEnum_Caption);
            AddBoolOption((NuGetOptions s) => s.SmartRestoreOnBuild, Strings.SmartRestoreOnBuild_BoolOption_Text,
                        Strings.UseHeuristicsToDetermineWhetherARestore_BoolOption_ToolTip);

            AddHeader(Strings.PackageManagement_Header_Text);
            // Besides the caption, this combo gets a suffix text and a link that sit beside it.
            AddComboEnum((NuGetOptions s) => s.DefaultPackageManagementFormat, Strings.DefaultPackageManagementFormat_ComboEnum_Caption,
                         textSuffix: Strings.ReadMore_ComboEnum_TextSuffix, urlSuffix: "http://help.example/using-package-management-format");
            
            AddHeader(Strings.CredentialProviders_Header_Text);
            // Its caption says that a change to this setting takes effect only after a restart.
            AddComboEnum((NuGetOptions s) => s.CredentialProviderPreference, Strings.UseCredentialProvidersRequiresRestart_ComboEnum_Caption);

            // Internal-mode settings are left off the page entirely outside internal mode, not
            // just disabled.
            if (prodconf.IsInternalMode())
            {
                AddHeader(Strings.Internal_Header_Text);
                AddComboEnum((NuGetOptions s) => s.PackageSpecDumpStrategy, Strings.PackageSpecDumpStrategy_ComboEnum_Caption);
                // The label comes from the project model's own resource strings, and no tooltip is
                // passed.
                AddBoolOption((NuGetOptions s) => s.ReloadProjectsOnExternalRestore, ProjectModel.Resources.Strings.ReloadProjectsOnExternalRestore);
            }
        }
    }
}
