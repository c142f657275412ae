using JetBrains.Collections.Viewable;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Model;

/// <summary>
/// Keyed map of models per project; construction and initialization do nothing here, so the map is
/// filled only by other code.
/// </summary>
public class SqlModelsManager : IWorkerInitializedListener
{
  public ViewableMap<SqlProject, SqlModel> SqlModels { get; } = new();

  public SqlModelsManager(ProjectsStorage storage)
  {
  }

  public void WorkerInitialized(Rd.RdModels rdModels)
  {
  }
}
