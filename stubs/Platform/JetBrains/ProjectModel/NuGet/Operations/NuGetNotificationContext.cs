// Stand-in for the vendor platform's NuGetNotificationContext: what kind of operation a
// notification tells of, and where it shows.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetNotificationContext
  {
    Both,
    NuGetDialogOnly,
    NuGetDialogOrSolutionExplorer,
    NotSpecified,
    SolutionExplorerOnly,
    Reopened,
    Resurfaced,
    DefaultPackageSourceWasDowngraded,
    OnlyNuGetConfig,
    Generate,
    BindingRedirectsResult,
    MigrationResult
  }
}
