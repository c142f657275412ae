/*
 * Passes a configured Xamarin iOS SDK root to build tools through the MD_MTOUCH_SDK_ROOT
 * environment variable.
 */
using JetBrains.Application;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Rider.Backend.Features.Settings.Xamarin;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildToolPatchers
{
  [ShellComponent]
  public class XamarinIOSBuildToolPatcher : IBuildToolPatcher
  {
    private readonly XamarinSettingsProvider mySettingsProvider;

    public XamarinIOSBuildToolPatcher(XamarinSettingsProvider settingsProvider)
    {
      mySettingsProvider = settingsProvider;
    }

    public void Patch(IBuildTool buildTool)
    {
      // The pattern variables always match, so only the path checks filter here. The raw setting
      // string is written, and only when it parses as a non-empty absolute path; otherwise the
      // variable is left untouched.
      if (mySettingsProvider.MtouchSdkRootPath.Value is var path
          && FileSystemPath.TryParse(path, FileSystemPathInternStrategy.INTERN) is var fsPath
          && !fsPath.IsEmpty
          && fsPath.IsAbsolute)
      {
        buildTool.EnvironmentVariables["MD_MTOUCH_SDK_ROOT"] = path;
      }
    }
  }
}
