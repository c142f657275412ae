/*
 * Reports a missing or invalid JDK for an MSBuild project. CollectDiagnostic scans the target
 * warnings of every part of the loaded project. If any part has a warning raised by the Java
 * version check, it returns a single InvalidJdkDiagnostic. That diagnostic offers an action to
 * open the Android settings.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Platform.MsBuildHost.ProjectModel;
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
  public class AndroidJavaValidator : IMsBuildProjectLoadDiagnosticProvider
  {
    [NotNull]
    public ICollection<ProjectLoadDiagnostic> CollectDiagnostic(IProjectMark projectMark,
      MsBuildProject msBuildProject)
    {
      // Both the target name and the task name must match, so a warning from another task in the
      // same target does not trigger the diagnostic.
      if (msBuildProject.Parts.Any(project =>
        project.TargetWarnings.Any(error => error.TargetName == "_SetLatestTargetFrameworkVersion" &&
                                            error.TaskName == "ValidateJavaVersion")))
      {
        // One diagnostic is returned per project, however many parts or warnings match.
        return new[] {new InvalidJdkDiagnostic(projectMark)};
      }

      // Returns the shared empty list instance instead of allocating a new collection.
      return EmptyList<ProjectLoadDiagnostic>.Instance;
    }
    
    public sealed class InvalidJdkDiagnostic : MissingComponentDiagnostic
    {
      public InvalidJdkDiagnostic([NotNull] IProjectMark projectMark) : base(projectMark,
        Strings.JavaDevelopmentKit_Text)
      {
        // The action targets the settings page keyed "Android" and carries the missing-plugin
        // message from AndroidPluginConstants.
        this.AddAction(new RdProblemsViewOpenSettingsAction("Android".NON_LOCALIZABLE(),
          Strings.ChangeJDKPathInRiderSettings_Text, AndroidPluginConstants.MissingPluginMessage));
      }
    }
  }
}
