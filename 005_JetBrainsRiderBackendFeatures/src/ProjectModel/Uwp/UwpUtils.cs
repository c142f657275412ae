using System;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp
{
  /// <summary>
  /// Where the Windows SDK of the UWP platform is downloaded, and how a platform of it is shown
  /// (its name and version).
  /// </summary>
  public static class UwpUtils
  {
    public const string SdkLink = "https://developer.microsoft.com/windows/downloads/windows-sdk/";
    public const string SdkLinkName = "Windows SDK";

    [NotNull]
    public static string PresentPlatform([NotNull] UwpSdkDescription platform) => PresentPlatform(platform.Version, platform.Name);

    /// <summary>
    /// The platform's name with its version, as "Windows 10, version 1809 (10.0.17763.0)"; its
    /// version alone where it has no name.
    /// </summary>
    [NotNull]
    public static string PresentPlatform([NotNull] Version version, [CanBeNull] string name) =>
      string.IsNullOrEmpty(name) ? version.ToString() : $"{name} ({version})";
  }
}
