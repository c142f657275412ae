/*
 * Turns Android SDK failures in MSBuild project load results into one user-facing diagnostic.
 * CollectDiagnostic scans the target errors of every loaded project twice: first for a missing SDK
 * directory, then for a missing API-level platform. It returns at most one diagnostic, so when
 * both kinds of error are present only the missing-SDK one is reported.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal;
using JetBrains.RdBackend.Common.Features.BackgroundTasks;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ShellComponent]
  public class AndroidSdkValidator : IMsBuildProjectLoadDiagnosticProvider
  {
    /// <summary>
    /// Both diagnostic messages are created once and returned as they are on each match.
    /// </summary>
    private readonly AndroidSdkNotFoundDiagnostic mySdkNotFoundDiagnostic = new();
    private readonly AndroidApiLevelNotFoundDiagnostic myApiLevelNotFoundDiagnostic = new();

    public ICollection<ILoadDiagnostic> CollectDiagnostic(IProjectMark projectMark,
      MsBuildProjectFileReader projectFileReader, RdProjectLoadResult result)
    {
      // An error from the ResolveSdks task whose text mentions the /p:AndroidSdkDirectory switch
      // counts as a missing SDK, whatever target raised it.
      if (result.Projects.Any(project =>
            project.TargetErrors.Any(error =>
              error.TaskName.Equals("ResolveSdks") && error.PresentableText.Contains("/p:AndroidSdkDirectory"))))
      {
        return new[] {mySdkNotFoundDiagnostic};
      }
      // Reached only when no missing-SDK error was found; the task, the target and the text
      // containing " API " with its surrounding spaces must all match.
      if (result.Projects.Any(project =>
            project.TargetErrors.Any(error =>
              error.TaskName.Equals("GetJavaPlatformJar") && error.TargetName.Equals("_ValidateAndroidPackageProperties") 
                                                          && error.PresentableText.Contains(" API "))))
      {
        return new[] {myApiLevelNotFoundDiagnostic};
      }


      return EmptyList<ILoadDiagnostic>.Instance;
    }

    private class AndroidSdkNotFoundDiagnostic : LoadDiagnosticMessage
    {
      public AndroidSdkNotFoundDiagnostic() : base("Android SDK was not found",
        $"Rider was unable to find Android SDK on this machine. Please specify the path to Android SDK {RiderContextNotificationHelper.MakeOpenSettingsLink("Android", "in Rider settings")}")
      {
      }
    }
    private class AndroidApiLevelNotFoundDiagnostic : LoadDiagnosticMessage
    {
      public AndroidApiLevelNotFoundDiagnostic() : base("Android SDK platform is not installed",
        // action to open android sdk manager
        $"Android SDK platform for application API level is not installed. Either install it in the {RiderContextNotificationHelper.MakeActionLink("Android.RunAndroidSdkManager", "Android SDK Manager")} or change your Xamarin.Android project to target an API version that is installed.")
      {
      }
    }
  }
}
