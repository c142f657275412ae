/*
 * Sets MONO_ANDROID_PATH on a build tool when a Xamarin/Android folder exists two levels above the
 * tool's executable directory, and traces each step; a missing folder or an exception only gets
 * logged.
 */
using JetBrains.Application;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.BuildToolPatchers
{
  [ShellComponent]
  public class XamarinAndroidBuildToolPatcher : IBuildToolPatcher
  {
    private readonly ILogger myLogger;

    public XamarinAndroidBuildToolPatcher(ILogger logger) => myLogger = logger;

    public void Patch(IBuildTool buildTool)
    {
      myLogger.Trace("Trying to evaluate default value of Xamarin.Android path");

      myLogger.Trace("Build tool exe path: {0}", buildTool.ExePath);
      try
      {
        // For an executable at /a/b/c/tool.exe the directory is /a/b/c, so this yields
        // /a/Xamarin/Android.
        var xamarinPath = buildTool.ExePath.Directory.Combine(RelativePath.TryParse("../../Xamarin/Android"));
        if (xamarinPath.ExistsDirectory)
        {
          myLogger.Trace("Found Xamarin.Android SDK path: {0}", xamarinPath.FullPath);
          buildTool.EnvironmentVariables.Add("MONO_ANDROID_PATH", xamarinPath.FullPath);
        }
        else
        {
          myLogger.Trace("Xamarin.Android SDK path {0} is not valid", xamarinPath.FullPath);
        }
      }
      catch (System.Exception ex)
      {
        myLogger.Info(ex.Message);
      }
    }
  }
}
