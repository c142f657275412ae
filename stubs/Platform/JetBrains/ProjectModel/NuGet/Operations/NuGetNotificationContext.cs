<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetNotificationContext: what kind of operation a
// notification tells of.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetNotificationContext
  {
    public static readonly NuGetNotificationContext Generate = new NuGetNotificationContext(nameof(Generate));
    public static readonly NuGetNotificationContext BindingRedirectsResult = new NuGetNotificationContext(nameof(BindingRedirectsResult));

    private NuGetNotificationContext(string name) { Name = name; }

    public string Name { get; }

    public override string ToString() => Name;
=======
// Stand-in for the vendor platform's NuGetNotificationContext: where a NuGet notification shows.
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
    OnlyNuGetConfig
>>>>>>> task-005d
  }
}
