// Stand-in for the vendor platform's ProjectModelAppender: tells, through the change manager, which
// elements the IDE's project view gained or lost and whose target frameworks changed; the projects
// of the solution are told of as added once the solution is open.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders
{
  [SolutionComponent]
  public class ProjectModelAppender
  {
    public ProjectModelAppender(Lifetime lifetime, ISolution solution, ChangeManager changeManager, SolutionsManager solutionsManager, ProjectModelViewHost viewHost)
    {
      solutionsManager.RealSolution.Advise(lifetime, opened =>
      {
        if (opened == solution)
          changeManager.OnProviderChanged(this, new ProjectModelHostChange(viewHost.Projects.Cast<IProjectModelElement>().ToList(), new List<IProjectModelElement>(), new List<IProject>()));
      });
    }

    public sealed class ProjectModelHostChange
    {
      public ProjectModelHostChange(IReadOnlyList<IProjectModelElement> addedElements, IReadOnlyList<IProjectModelElement> removedElements, IReadOnlyList<IProject> targetFrameworkChanges)
      {
        AddedElements = addedElements;
        RemovedElements = removedElements;
        TargetFrameworkChanges = targetFrameworkChanges;
      }

      public IReadOnlyList<IProjectModelElement> AddedElements { get; }
      public IReadOnlyList<IProjectModelElement> RemovedElements { get; }
      public IReadOnlyList<IProject> TargetFrameworkChanges { get; }
    }
  }
}
