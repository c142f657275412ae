// Stand-in for the vendor platform's NuGetOptionsProvider: the IDE's NuGet options (how dependencies
// resolve, what to do with a file a package would overwrite).
using JetBrains.DataFlow;
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.Options
{
  [SolutionComponent]
  public class NuGetOptionsProvider
  {
    public IProperty<DependencyBehavior> DependencyBehavior { get; } = new Property<DependencyBehavior>("NuGet.DependencyBehavior") { Value = global::NuGet.Resolver.DependencyBehavior.Lowest };
    public IProperty<FileConflictAction> FileConflictAction { get; } = new Property<FileConflictAction>("NuGet.FileConflictAction") { Value = global::NuGet.ProjectManagement.FileConflictAction.PromptUser };
  }
}
