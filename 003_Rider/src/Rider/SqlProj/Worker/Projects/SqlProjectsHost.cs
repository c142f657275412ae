/*
 * For each project in the backend model, waits for its Initialized signal and then creates the
 * project. While the project's lifetime lasts, it stays in storage and in the frontend's loaded
 * list. When that lifetime ends, both entries are removed.
 */
using JetBrains.Rider.Model;

namespace Rider.SqlProj.Worker.Projects
{
  using JetBrains.Annotations;
  using JetBrains.Collections.Viewable;
  using Rider.SqlProj.Worker.Extensions;
  using Rider.SqlProj.Worker.Projects.Factories;
  using Rider.SqlProj.Worker.Rd;
  using Rider.SqlProj.Worker.Startup;

  [UsedImplicitly]
  internal class SqlProjectsHost : IWorkerInitializedListener
  {
    private readonly ProjectsStorage myProjectsStorage;
    private readonly ProjectsFactory myProjectsFactory;

    public SqlProjectsHost(ProjectsStorage projectsStorage, ProjectsFactory projectsFactory)
    {
      myProjectsStorage = projectsStorage;
      myProjectsFactory = projectsFactory;
    }
    
    public void WorkerInitialized(RdModels rdModels)
    {
      var lifetime = rdModels.Backend.Lifetime;
      // View gives each project entry its own lifetime, ended when the entry goes away.
      rdModels.Backend.Model.Projects.View(lifetime, (projectLifetime, projectGuid, rdProject) =>
      {
        // AdviseOnce makes creation happen at most once per project entry.
        rdProject.Initialized.AdviseOnce(projectLifetime, _ =>
        {
          var project = myProjectsFactory.CreateProject(projectLifetime, projectGuid, rdProject);

          // The first action runs now and the second at termination, so storage and the frontend
          // list always get a remove for each add.
          projectLifetime.Bracket(() =>
          {
            myProjectsStorage.AddProject(projectGuid, project);
            
            NotifyFrontendThatProjectLoaded(rdModels, projectGuid);
          }, () =>
          {
            myProjectsStorage.RemoveProject(projectGuid);

            NotifyFrontendThatProjectUnloaded(rdModels, projectGuid);
          });
        });
      });
    }

    private static void NotifyFrontendThatProjectLoaded(RdModels rdModels, System.Guid projectGuid)
    {
      // Runs the change on the frontend model, or queues it if that cannot happen now.
      rdModels.Frontend.InvokeOrQueueIfAlive(() =>
        rdModels.Frontend.Model.LoadedProjects.Add(projectGuid));
    }

    private static void NotifyFrontendThatProjectUnloaded(RdModels rdModels, System.Guid projectGuid)
    {
      rdModels.Frontend.InvokeOrQueueIfAlive(() =>
        rdModels.Frontend.Model.LoadedProjects.Remove(projectGuid));
    }
  }
}
