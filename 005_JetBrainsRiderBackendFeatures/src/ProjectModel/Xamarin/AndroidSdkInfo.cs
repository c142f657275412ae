/*
 * Finds the Android SDK platforms installed under the SDK path that the settings tracker holds,
 * for either the shell or the solution. Each "platforms/android-N" directory whose N is a known
 * API level becomes an SDK record. The resulting collection can then be filtered down to the SDKs
 * and API levels that match a project's target frameworks.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Platforms.SettingsTracker;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Frameworks;
using System.Collections.Generic;
using System.Linq;


namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  public class AndroidSdkInfo
  {
    [NotNull]
    public string Name { get; }

    [NotNull]
    public System.Version Version { get; }

    [NotNull]
    public FileSystemPath Location { get; }

    [NotNull]
    public AndroidApiInfo ApiInfo { get; }

    public AndroidSdkInfo([NotNull] string name, [NotNull] System.Version version, [NotNull] FileSystemPath location,
      [NotNull] AndroidApiInfo apiInfo)
    {
      Name = name;
      Version = version;
      Location = location;
      ApiInfo = apiInfo;
    }
  }

  public class AndroidSdkCollection
  {
    /// <summary>
    /// A shared result for when no usable SDK path exists. IsInstalled false tells this case apart
    /// from an SDK folder that contains no recognized platforms.
    /// </summary>
    public static readonly AndroidSdkCollection Empty =
      new AndroidSdkCollection(new List<AndroidSdkInfo>(), false);

    public AndroidSdkCollection(List<AndroidSdkInfo> installedSdks, bool isInstalled)
    {
      InstalledSdks = installedSdks;
      IsInstalled = isInstalled;
    }

    public bool IsInstalled { get; }

    public IReadOnlyCollection<AndroidSdkInfo> InstalledSdks { get; }

    /// <summary>
    /// Keeps the installed SDKs whose API entry matches one of the target frameworks, in their
    /// original order. Set membership relies on AndroidApiInfo's value equality.
    /// </summary>
    public IReadOnlyCollection<AndroidSdkInfo> GetInstalledSdks(IEnumerable<TargetFrameworkId> targetFrameworks)
    {
      var compatibleSdks = new List<AndroidSdkInfo>();
      var expectedApi = AndroidApiInfo.FindByTargetFrameworkId(targetFrameworks);
      foreach (var androidSdk in InstalledSdks)
      {
        if (expectedApi.Contains(androidSdk.ApiInfo))
          compatibleSdks.Add(androidSdk);
      }
      return compatibleSdks;
    }

    public IReadOnlyCollection<AndroidApiInfo> GetInstalledApi(IEnumerable<TargetFrameworkId> targetFrameworks)
    {
      // Several installed SDKs can share one API entry, so Distinct reduces the result to one
      // entry per API.
      return GetInstalledSdks(targetFrameworks).Select(x => x.ApiInfo).Distinct().ToList();
    }
  }

  [ShellComponent]
  public class AndroidSdkProvider
  {
    [NotNull] private readonly AndroidSdkSettingsTracker myAndroidSdkSettingsTracker;

    public AndroidSdkProvider([NotNull] AndroidSdkSettingsTracker androidSdkSettingsTracker)
    {
      myAndroidSdkSettingsTracker = androidSdkSettingsTracker;
    }

    public AndroidSdkCollection GetForShell()
    {
      return GetPlatformsFromAndroidSdk(myAndroidSdkSettingsTracker.ForShell);
    }

    public AndroidSdkCollection GetForSolution()
    {
      return GetPlatformsFromAndroidSdk(myAndroidSdkSettingsTracker.ForSolution);
    }

    private AndroidSdkCollection GetPlatformsFromAndroidSdk(string pathToAndroidSdk)
    {
      // Without a configured path there is nothing to scan, so the empty, not-installed collection
      // is returned.
      if (pathToAndroidSdk.IsNullOrEmpty())
        return AndroidSdkCollection.Empty;

      // The lookup returns Empty when the combined "platforms" path is empty, is not valid on this
      // OS, or is not an existing directory.
      var platformsFolder = FileSystemPath.TryParse(pathToAndroidSdk).Combine(AndroidSdkPlatformsFolder);
      if (platformsFolder.IsEmpty || !platformsFolder.IsValidOnCurrentOS ||
          !platformsFolder.ExistsDirectory)
      {
        return AndroidSdkCollection.Empty;
      }

      var installedSdks = new List<AndroidSdkInfo>();
      
      foreach (var platformSdk in platformsFolder.GetChildDirectories())
      {
        var platformName = platformSdk.Name;
        // Only directories shaped like "android-33" are used. A name such as "android-preview" is
        // skipped because its suffix does not parse as a positive integer.
        if (!platformName.StartsWith(AndroidSdkPlatformPrefix))
          continue;
        var apiLevelValue = platformName.Substring(AndroidSdkPlatformPrefix.Length);
        if (!int.TryParse(apiLevelValue, out var apiLevel))
          continue;
        if (apiLevel <= 0)
          continue;
        
        // Levels that are not in AndroidApiInfo's table are skipped, so an SDK newer than the
        // table is not reported.
        var apiInfo = AndroidApiInfo.FindByApiLevel(apiLevel);
        if (apiInfo == null)
          continue;
        var version = FrameworkDetectionUtils.ExtractExactVersion("v" + apiInfo.Version.ToStringWithNoZerosForBuildAndRevision());
        if (version == null)
          continue;
        installedSdks.Add(new AndroidSdkInfo(platformName, version, platformSdk, apiInfo));
      }

      // IsInstalled is true even when the list is empty, because the platforms folder itself
      // exists.
      return new AndroidSdkCollection(installedSdks, true);
    }

    private const string AndroidSdkPlatformsFolder = "platforms";
    private const string AndroidSdkPlatformPrefix = "android-";
  }
}
