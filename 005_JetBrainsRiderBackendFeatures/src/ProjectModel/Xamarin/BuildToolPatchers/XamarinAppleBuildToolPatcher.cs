/*
 * Copies Xamarin Apple SDK settings into a build tool's environment. MD_MTOUCH_SDK_ROOT comes from
 * the configured mtouch root. The two Xcode variables come from a custom Xcode installation, and
 * only when one is configured.
 */
using JetBrains.Application;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildToolPatchers
{
  [ShellComponent]
  public class XamarinAppleBuildToolPatcher : IBuildToolPatcher
  {
    private readonly XamarinSettingsProvider mySettingsProvider;

    public XamarinAppleBuildToolPatcher(XamarinSettingsProvider settingsProvider) => mySettingsProvider = settingsProvider;

    public void Patch(IBuildTool buildTool)
    {
      var path = mySettingsProvider.MtouchSdkRootPath.Value;
      var fileSystemPath = FileSystemPath.TryParse(path);
      // An empty or relative setting leaves the variable untouched rather than passing a path that
      // can't be resolved.
      if (!fileSystemPath.IsEmpty && fileSystemPath.IsAbsolute)
        buildTool.EnvironmentVariables["MD_MTOUCH_SDK_ROOT"] = path;

      var customXCodeInstallation = mySettingsProvider.GetCustomXCodeInstallation();
      // With no custom installation both Xcode variables keep whatever value the tool already had.
      if (customXCodeInstallation != null)
      {
        buildTool.EnvironmentVariables["MD_APPLE_SDK_ROOT"] = customXCodeInstallation.Root.FullPath;
        buildTool.EnvironmentVariables["XCODE_DEVELOPER_DIR_PATH"] = customXCodeInstallation.DeveloperPath.FullPath;
      }
    }
  }
}
