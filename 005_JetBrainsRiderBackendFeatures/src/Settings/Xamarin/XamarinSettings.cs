/*
 * Declares the persisted settings key, nested under BuildSettings, that holds the Android, Java
 * and Apple toolchain paths and the Xamarin deployment flags read by the settings provider and the
 * Apple options page.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Settings.Xamarin
{
  [SettingsKey(typeof(BuildSettings), typeof(Strings), nameof(Strings.XamarinSettingsSettingDescription))]
  public class XamarinSettings
  {
    /// <summary>
    /// Path entries default to an empty string, which the provider treats as unset and may fill
    /// with a detected default.
    /// </summary>
    [SettingsEntry("", typeof(Strings), nameof(Strings.AndroidSdkPathSettingDescription))]
    public string AndroidSdkPath;
    [SettingsEntry("", typeof(Strings), nameof(Strings.AndroidNdkPathSettingDescription))]
    public string AndroidNdkPath;
    [SettingsEntry("", typeof(Strings), nameof(Strings.JavaDevelopmentKitPathSettingDescription))]
    public string JavaDevelopmentKitPath;
    /// <summary>
    /// Both Android deployment flags default to true until the user turns them off.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), nameof(Strings.AndroidPreserveDataAndCacheBetweenDeploysSettingDescription))]
    public bool AndroidPreserveDataAndCacheBetweenDeploys;
    [SettingsEntry(true, typeof(Strings), nameof(Strings.AndroidUseManagedDesignTimeResourceGeneratorSettingDescription))]
    public bool AndroidUseManagedDesignTimeResourceGenerator;
    [SettingsEntry(true, typeof(Strings), nameof(Strings.IOSSuggestUpdateCodesignKeySettingDescription))]
    public bool IosSuggestUpdateCodesignKey;
    [SettingsEntry("", typeof(Strings), nameof(Strings.MtouchSdkRootPathSettingDescription))]
    public string MtouchSdkRootPath;
    /// <summary>
    /// On the macOS options page, an empty value stands for the system Xcode installation; any
    /// other value is a custom install root.
    /// </summary>
    [SettingsEntry("", typeof(Strings), nameof(Strings.XcodePathSettingDescription))]
    public string XcodePath;
    /// <summary>The id of the Xcode path's folder chooser on the iOS page.</summary>
    public const string PathId = nameof(XcodePath);
  }
}
