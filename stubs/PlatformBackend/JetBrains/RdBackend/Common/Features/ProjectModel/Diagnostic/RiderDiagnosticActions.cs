// Stand-in for the vendor platform's RiderDiagnosticActions: the actions of the IDE that the problems
// view offers on diagnostics of the project model (the IDE runs them by their ids).
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic
{
  public static class RiderDiagnosticActions
  {
    public static RdProblemsViewActionBase InstallXamarinSdk => new RdProblemsViewAction("InstallXamarinSdk", "Install Xamarin SDK", null);

    public static RdProblemsViewActionBase OpenMsBuildSettings => new RdProblemsViewOpenSettingsAction("Build", "Open MSBuild settings", null);

    /// <summary>Opens the properties of the project of the mark.</summary>
    public static RdProblemsViewActionBase EditProjectProperties(IProjectMark projectMark, string text) =>
      new RdProblemsViewAction("EditProjectProperties:" + projectMark.Location.FullPath, text, null);
  }
}
