// Stand-in for the vendor platform's NuGetOptions: the IDE's NuGet settings that the files read.
using JetBrains.Application.Settings;
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.Options
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "NuGet")]
  public class NuGetOptions
  {
    [SettingsEntry(NuGetOptionCredentialProviderPreference.PreferNuGetPluginsThenRider, "Which credential providers give the credentials of package sources")]
    public NuGetOptionCredentialProviderPreference CredentialProviderPreference;

    [SettingsEntry(false, "Whether a search shows prerelease versions")]
    public bool IncludePrerelease;

    [SettingsEntry(false, "Whether a search shows unlisted versions")]
    public bool IncludeUnlisted;

    [SettingsEntry(false, "Whether a search also looks in blob feeds")]
    public bool SearchInAzureBlobs;

    [SettingsEntry(DependencyBehavior.Lowest, "Which versions of its dependencies an install takes")]
    public DependencyBehavior DependencyBehavior;

    [SettingsEntry(FileConflictAction.PromptUser, "What an install does with a file that a package would overwrite")]
    public FileConflictAction FileConflictAction;

    [SettingsEntry(false, "Whether an uninstall also removes the package's dependencies")]
    public bool RemoveDependencies;

    [SettingsEntry(false, "Whether an uninstall removes a package that others depend on")]
    public bool ForceRemove;

    [SettingsEntry(NuGetConfigRestoreOption.FromNuGetConfig, "Whether missing packages may be restored")]
    public NuGetConfigRestoreOption ConfigRestoreEnabled;

    [SettingsEntry(NuGetConfigRestoreOption.FromNuGetConfig, "Whether missing packages are restored without being asked")]
    public NuGetConfigRestoreOption ConfigRestoreAuto;

    [SettingsEntry(NuGetIntegratedRestoreEngine.MsBuild, "What restores the packages of PackageReference projects")]
    public NuGetIntegratedRestoreEngine IntegratedRestoreEngine;

    [SettingsEntry(true, "Whether a build restores only where a restore looks needed")]
    public bool SmartRestoreOnBuild;

    [SettingsEntry(NuGetPackageManagementFormat.PackageReference, "How a new project names its packages")]
    public NuGetPackageManagementFormat DefaultPackageManagementFormat;

    [SettingsEntry(NuGetPackageSpecDumpStrategy.None, "Whether the package specs of the projects are written out")]
    public NuGetPackageSpecDumpStrategy PackageSpecDumpStrategy;

    [SettingsEntry(false, "Whether projects reload after a restore outside the IDE")]
    public bool ReloadProjectsOnExternalRestore;
  }
}
