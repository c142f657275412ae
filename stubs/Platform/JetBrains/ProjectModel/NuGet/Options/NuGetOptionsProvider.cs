// Stand-in for the vendor platform's NuGetOptionsProvider: the IDE's NuGet options (how dependencies
// resolve and the resolution context they make, what to do with a file a package would overwrite).
using JetBrains.DataFlow;
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.Options
{
  [SolutionComponent]
  public class NuGetOptionsProvider
  {
    public IProperty<DependencyBehavior> DependencyBehavior { get; } = new Property<DependencyBehavior>("NuGet.DependencyBehavior") { Value = global::NuGet.Resolver.DependencyBehavior.Lowest };
    /// <summary>NuGet's resolution context of the options: the dependency behavior, no prerelease or unlisted versions.</summary>
    public global::NuGet.PackageManagement.ResolutionContext GetResolutionContext() =>
      PackageManagement.NuGetResolutionContextFactory.Create(DependencyBehavior.Value, false, false, global::NuGet.PackageManagement.VersionConstraints.None);

    public IProperty<FileConflictAction> FileConflictAction { get; } = new Property<FileConflictAction>("NuGet.FileConflictAction") { Value = global::NuGet.ProjectManagement.FileConflictAction.PromptUser };
  }
}
