/*
 * Declares the console's stored settings: a flag for using a custom PowerShell executable, the
 * dotnet tool scope used otherwise (default Auto), and the custom executable path.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rider.PMC.Plugin.Resources;

namespace JetBrains.Rider.PMC.Plugin.Options;

[SettingsKey(typeof(HierarchySettings), typeof(Strings), nameof(Strings.Settings_PackageManagerConsole_Description))]
public class PMCOptions
{
    [SettingsEntry(false, typeof(Strings), nameof(Strings.Settings_UseCustomPowerShellExecutable_Description))]
    public bool UseCustomExecutable;

    [SettingsEntry(DotNetToolScope.Auto, typeof(Strings), nameof(Strings.Settings_NETToolScope_Description))]
    public DotNetToolScope ToolScope;

    /// <summary>
    /// Read only when UseCustomExecutable is true; PowerShellInstanceSynchronizer passes it on
    /// unchecked.
    /// </summary>
    [SettingsEntry("", typeof(Strings), nameof(Strings.Settings_CustomPowerShellExecutablePath_Description))]
    public string CustomExecutablePath;
}
