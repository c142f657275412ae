/*
 * Reports a JDK problem after an MSBuild project load. If any loaded project has a target warning
 * from the ValidateJavaVersion task inside the _SetLatestTargetFrameworkVersion target, it returns
 * one diagnostic pointing to the Android settings page. Otherwise it returns an empty list.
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
  public class AndroidJavaValidator : IMsBuildProjectLoadDiagnosticProvider
  {
    /// <summary>
    /// The validator builds one instance and returns it on every match, so repeated loads reuse the
    /// same message object.
    /// </summary>
    private readonly InvalidJdkDiagnostic myInvalidJdkDiagnostic = new();

    public ICollection<ILoadDiagnostic> CollectDiagnostic(IProjectMark projectMark,
      MsBuildProjectFileReader projectFileReader, RdProjectLoadResult result)
    {
      // Both names must match exactly, using ordinal case-sensitive comparison, and only warnings
      // are inspected, not errors.
      if (result.Projects.Any(project =>
            project.TargetWarnings.Any(error =>
              error.TargetName.Equals("_SetLatestTargetFrameworkVersion") &&
              error.TaskName.Equals("ValidateJavaVersion"))))
      {
        return new[] {myInvalidJdkDiagnostic};
      }

      return EmptyList<ILoadDiagnostic>.Instance;
    }

    private class InvalidJdkDiagnostic : LoadDiagnosticMessage
    {
      public InvalidJdkDiagnostic() : base("Invalid Java Development Kit",
        $"Android was not able to execute java, try to {RiderContextNotificationHelper.MakeOpenSettingsLink("Android", "change JDK path in Rider settings")}")
      {
      }
    }
  }
}
