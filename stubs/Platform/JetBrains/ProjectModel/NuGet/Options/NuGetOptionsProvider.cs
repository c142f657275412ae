<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetOptionsProvider: the IDE's NuGet options (how dependencies
// resolve, what to do with a file a package would overwrite).
using JetBrains.DataFlow;
=======
// Stand-in for the vendor platform's NuGetOptionsProvider: the NuGet options of the solution (here
// their defaults; the IDE's options page that changes them is not here).
using JetBrains.Collections.Viewable;
>>>>>>> task-005d
using NuGet.ProjectManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.Options
{
  [SolutionComponent]
  public class NuGetOptionsProvider
  {
<<<<<<< HEAD
    public IProperty<DependencyBehavior> DependencyBehavior { get; } = new Property<DependencyBehavior>("NuGet.DependencyBehavior") { Value = global::NuGet.Resolver.DependencyBehavior.Lowest };
    public IProperty<FileConflictAction> FileConflictAction { get; } = new Property<FileConflictAction>("NuGet.FileConflictAction") { Value = global::NuGet.ProjectManagement.FileConflictAction.PromptUser };
=======
    public IViewableProperty<DependencyBehavior> DependencyBehavior { get; } = new ViewableProperty<DependencyBehavior>(global::NuGet.Resolver.DependencyBehavior.Lowest);
    public IViewableProperty<FileConflictAction> FileConflictAction { get; } = new ViewableProperty<FileConflictAction>(global::NuGet.ProjectManagement.FileConflictAction.PromptUser);
>>>>>>> task-005d
  }
}
