using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  internal partial class SqlProjWorkerProjectModelSynchronizer
  {
    /// <summary>
    /// Creates the worker's project and its protocol project under a lifetime of their own, which
    /// RemoveProject ends, and publishes both; the worker builds a project once it is told that the
    /// project's first sync is in.
    /// </summary>
    private void CreateProject(IProject project)
    {
      if (myProjectToDefinitionMap.ContainsKey(project))
        return;

      var definition = myLifetime.CreateNested();
      myProjectToDefinitionMap[project] = definition;
      var (protocolProject, implementation) = myProjectsFactory.CreateProject(definition.Lifetime, project);
      myProjectsStorage.AddProject(project, implementation);
      mySqlProjWorkerToBackendModel.Projects[project.Guid] = protocolProject;
      protocolProject.Initialized();
    }
  }
}

// The synchronizer imports this namespace; none of its types is in the sources.
namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Project
{
}
