using JetBrains.Collections.Viewable;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Model;

/// <summary>
/// Keyed map of models per project: each loaded project gets its model when it enters the storage,
/// and the model is dropped, its work ended, when the project leaves it.
/// </summary>
public class SqlModelsManager : IWorkerInitializedListener
{
  private readonly ProjectsStorage _storage;

  public ViewableMap<SqlProject, SqlModel> SqlModels { get; } = new();

  public SqlModelsManager(ProjectsStorage storage)
  {
    _storage = storage;
  }

  public void WorkerInitialized(Rd.RdModels rdModels)
  {
    var backend = rdModels.Backend;
    // The storage changes on the backend protocol's thread, so the map is watched from there.
    backend.InvokeOrQueue(() =>
    {
      _storage.LoadedProjects.View(backend.Lifetime, (projectLifetime, _, project) =>
      {
        projectLifetime.Bracket(
          () => SqlModels.Add(project, new SqlModel(projectLifetime, project)),
          () => SqlModels.Remove(project));
      });
    });
  }
}
