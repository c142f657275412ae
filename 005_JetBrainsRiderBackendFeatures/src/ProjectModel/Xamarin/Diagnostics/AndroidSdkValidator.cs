/*
 * Turns MSBuild target errors from a loaded project into load diagnostics about a missing Android
 * SDK or platform. Every project part's target errors are scanned for two known failure shapes,
 * matched by task name and text. At most one diagnostic is returned, and the SDK case wins over
 * the API level case. Each nested diagnostic type attaches the actions shown with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel.Features.Diagnostics;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Diagnostic;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Diagnostics
{
  [ShellComponent]
  public class AndroidSdkValidator : IMsBuildProjectLoadDiagnosticProvider
  {
    public ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark, MsBuildProject msBuildProject)
    {
      // Any part with a ResolveSdks error whose text mentions AndroidSdkDirectory counts; the
      // match is on the presentable text, so wording changes in the error break detection.
      if (msBuildProject.Parts.Any(
        project => project.TargetErrors.Any(error => error.TaskName == "ResolveSdks" && error.ToPresentableText().Contains("AndroidSdkDirectory"))))
      {
        return new[] { new AndroidSdkNotFoundDiagnostic(projectMark) };
      }
      // All three conditions must hold: the task, the target and " API " with surrounding spaces
      // in the text.
      if (msBuildProject.Parts.Any(project =>
          project.TargetErrors.Any(error =>
            error.TaskName == "GetJavaPlatformJar" && error.TargetName == "_ValidateAndroidPackageProperties" && error.ToPresentableText().Contains(" API "))))
      {
        return new[] { new AndroidApiLevelNotFoundDiagnostic(projectMark) };
      }

      // No match means no diagnostics, returned as the shared empty list.
      return EmptyList<ProjectLoadDiagnostic>.Instance;
    }

    #region Diagnostics
    
    /// <summary>
    /// Reported as a missing component, with an action that opens the settings page keyed
    /// "Android".
    /// </summary>
    public sealed class AndroidSdkNotFoundDiagnostic : MissingComponentDiagnostic
    {
      public AndroidSdkNotFoundDiagnostic([NotNull] IProjectMark projectMark) : base(projectMark, Strings.AndroidSDK_Text)
      {
        this.AddAction(new RdProblemsViewOpenSettingsAction(
          LocalizedStringExtensions.NON_LOCALIZABLE("Android"),
          Strings.InstallAndroidSDK_Text,
          AndroidPluginConstants.MissingPluginMessage));
      }
    }

    /// <summary>
    /// Raised as an error, offering to run the Android SDK manager or to edit the project
    /// properties to change the target API.
    /// </summary>
    public sealed class AndroidApiLevelNotFoundDiagnostic : ProjectEnvironmentLoadDiagnostic
    {
      public AndroidApiLevelNotFoundDiagnostic([NotNull] IProjectMark projectMark) 
         : base(projectMark, Strings.AndroidSDKPlatformRequiredForProject_Caption.Format(LocalizedStringExtensions.NON_LOCALIZABLE(projectMark.Name)), Strings.AndroidSDKPlatformForApplicationAPI_Text)
      {
        Class = Strings.AndroidSDKPlatformIsNotInstalled_Text;
        AttentionKind = DiagnosticAttentionKind.Error;
        this.AddAction(new RdProblemsViewAction(
          "Android.RunAndroidSdkManager",
          Strings.OpenAndroidSDKManager_Text,
          AndroidPluginConstants.MissingPluginMessage));
        this.AddAction(RiderDiagnosticActions.EditProjectProperties(projectMark, Strings.ChangeTargetAPIVersion_Text));
      }
    }

    #endregion
  }
}
