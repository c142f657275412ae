// Stand-in for the vendor platform's ProjectContext: the target framework that the IDE shows each
// project's files for: the one a context provider keeps for the project, else the project's first.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Search;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class ProjectContext
  {
    private readonly IReadOnlyList<IProjectContextProvider> myProviders;

    public ProjectContext(Lifetime lifetime, IEnumerable<IProjectContextProvider> providers)
    {
      myProviders = providers.ToList();
      foreach (var provider in myProviders)
        provider.ContextChanged.Advise(lifetime, ContextChanged.Fire);
    }

    /// <summary>Fires with the project whose current framework a provider changed.</summary>
    public ISignal<IProjectSearchDescriptor> ContextChanged { get; } = new Signal<IProjectSearchDescriptor>();

    public TargetFrameworkId GetCurrentTargetFrameworkId(IProject project, out bool isAutomatic)
    {
      var descriptor = project.ToProjectSearchDescriptor();
      foreach (var provider in myProviders)
      {
        var id = provider.TryGetCurrentTargetFrameworkId(descriptor, out isAutomatic);
        if (id != null && project.TargetFrameworkIds.Contains(id)) return id;
      }
      isAutomatic = true;
      return project.TargetFrameworkIds.FirstOrDefault();
    }

    /// <summary>Makes the framework the current one of the project; false when no provider takes it.</summary>
    public bool TrySetCurrentTargetFrameworkId(IProject project, TargetFrameworkId targetFrameworkId)
    {
      if (targetFrameworkId == null || !project.TargetFrameworkIds.Contains(targetFrameworkId)) return false;
      var descriptor = project.ToProjectSearchDescriptor();
      return myProviders.Any(provider => provider.TrySetCurrentTargetFrameworkId(descriptor, targetFrameworkId));
    }
  }
}
