/*
 * A standalone static class, not a part of the backend's Strings, so the project model's texts
 * live in the backend's resources. Each property reads one key through that class's
 * ResourceManager, passing a null culture so the current UI culture is used, and looks the key up
 * afresh on every read.
 */
namespace JetBrains.Rider.Backend.Features.ProjectModel.Resources
{
  /// <summary>The project model's strings, which the backend's resources hold.</summary>
  public static class Strings
  {
    /// <summary>
    /// The key equals the property name. If the backend's resources lack it, the lookup returns
    /// null, so callers get null text rather than an exception.
    /// </summary>
    public static string DownloadMono_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("DownloadMono_Text", null);
    public static string DownloadNETFrameworkDeveloperPack_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("DownloadNETFrameworkDeveloperPack_Text", null);
    /// <summary>
    /// Text is resolved when the property is read, so a string taken before a UI culture change
    /// keeps its old language.
    /// </summary>
    public static string Framework_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("Framework_Text", null);
    public static string LatestVersionIsRecommended_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("LatestVersionIsRecommended_Text", null);
    public static string MonoIsNotFound_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("MonoIsNotFound_Text", null);
    public static string NETFrameworkDeveloperPackIsNotFound_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("NETFrameworkDeveloperPackIsNotFound_Text", null);
    public static string NoPortableProfilesWereFoundOnThisMachine_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("NoPortableProfilesWereFoundOnThisMachine_Text", null);
    public static string Profile_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("Profile_Text", null);
    public static string RequiredPluginRiderXamarinAndroidSupport_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("RequiredPluginRiderXamarinAndroidSupport_Text", null);
    public static string TargetFrameworkVersionIsLowerThanDotnet_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("TargetFrameworkVersionIsLowerThanDotnet_Text", null);
    public static string TargetFrameworksNotFoundOnTheMachine_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("TargetFrameworksNotFoundOnTheMachine_Text", null);
    public static string TheLatestStableMonoCompletePackageIs_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("TheLatestStableMonoCompletePackageIs_Text", null);
    public static string TheLatestStableReleaseIsRecommended_Text => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("TheLatestStableReleaseIsRecommended_Text", null);
    /// <summary>
    /// Same pattern, with no suffix on the key. Adding a text here also needs an entry of the same
    /// name in the backend's resources, or the new property returns null.
    /// </summary>
    public static string ReloadProjectsOnExternalRestore => JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString("ReloadProjectsOnExternalRestore", null);
  }
}
