// Stand-in for the vendor platform's ProjectReferencesAppender: adds the folders of the projects'
// references to the IDE's project view; the manager of each project's folders.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References
{
  [SolutionComponent]
  public class ProjectReferencesAppender
  {
    private readonly Dictionary<IProject, ProjectReferenceFolderManager> myManagers = new Dictionary<IProject, ProjectReferenceFolderManager>();

    public ProjectReferenceFolderManager GetManager(IProject project)
    {
      lock (myManagers)
      {
        if (!myManagers.TryGetValue(project, out var manager)) myManagers[project] = manager = new ProjectReferenceFolderManager(project);
        return manager;
      }
    }
  }
}
