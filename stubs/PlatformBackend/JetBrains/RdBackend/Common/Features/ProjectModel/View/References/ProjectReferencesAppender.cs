// Stand-in for the vendor platform's ProjectReferencesAppender: adds the folders of the projects'
// references to the IDE's project view; the manager of each project's folders (that of a factory
// which applies to the project, else a plain one). Once the solution is open, the references of
// each project whose manager has a root folder are shown under it, each in the folders its manager
// picks (for the project's first target framework).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References
{
  [SolutionComponent]
  public class ProjectReferencesAppender
  {
    private readonly Dictionary<IProject, ProjectReferenceFolderManager> myManagers = new Dictionary<IProject, ProjectReferenceFolderManager>();
    private readonly List<IProjectReferenceManagerFactory> myFactories;

    public ProjectReferencesAppender(Lifetime lifetime, ISolution solution, SolutionsManager solutionsManager, ProjectModelViewHost viewHost,
      IEnumerable<IProjectReferenceManagerFactory> factories)
    {
      myFactories = factories.ToList();
      solutionsManager.RealSolution.Advise(lifetime, opened =>
      {
        if (opened != solution) return;
        foreach (var project in viewHost.Projects.ToList())
        {
          var manager = GetManager(project);
          if (manager.RootMark == null) continue;
          manager.OnUpdateProject();
          viewHost.AddItem(manager.RootMark, project);
          var framework = project.TargetFrameworkIds.FirstOrDefault();
          foreach (var reference in project.GetAssemblyReferences(framework).Cast<IProjectToModuleReference>().Concat(project.GetProjectReferences(framework)))
          {
            object parent = project;
            foreach (var folder in manager.GetReferenceFolders(reference))
            {
              viewHost.AddItem(folder, parent);
              parent = folder;
            }
            viewHost.AddItem(new ProjectDependencyReferenceMark(reference), parent);
          }
        }
      });
    }

    public ProjectReferenceFolderManager GetManager(IProject project)
    {
      lock (myManagers)
      {
        if (!myManagers.TryGetValue(project, out var manager))
          myManagers[project] = manager = myFactories.FirstOrDefault(factory => factory.IsApplicable(project)) is { } factory
            ? factory.Create(project, new DependenciesFolderMark(project))
            : new ProjectReferenceFolderManager(project);
        return manager;
      }
    }
  }
}
