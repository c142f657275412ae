/*
 * Solution-wide registry from IProject to its worker project, with a viewable list that mirrors
 * the map so subscribers see each addition and removal. Adding and removing assert the main
 * thread, while lookups read only the concurrent dictionary and make no thread assertion.
 */
using System.Collections.Concurrent;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  [SolutionComponent]
  internal class SqlProjWorkerProjectsStorage
  {
    public IViewableList<ISqlProjWorkerProject> Projects { get; } = new ViewableList<ISqlProjWorkerProject>();

    private readonly ConcurrentDictionary<IProject, ISqlProjWorkerProject> myMap = new ConcurrentDictionary<IProject, ISqlProjWorkerProject>();
    private readonly IThreading myThreading;

    public SqlProjWorkerProjectsStorage(IThreading threading)
    {
      myThreading = threading;
    }

    public void AddProject([NotNull] IProject project, [NotNull] ISqlProjWorkerProject sqlProjWorkerProject)
    {
      myThreading.AssertMainThread();

      // A project already in the map is ignored, so the list never gets a duplicate entry.
      if (myMap.TryAdd(project, sqlProjWorkerProject))
        Projects.Add(sqlProjWorkerProject);
    }

    public void RemoveProject([NotNull] IProject project)
    {
      myThreading.AssertMainThread();

      // Removing an unknown project leaves both collections unchanged.
      if (myMap.TryRemove(project, out var workerProject))
        Projects.Remove(workerProject);
    }

    [CanBeNull]
    public ISqlProjWorkerProject GetWorkerProject([NotNull] IProject project) =>
      myMap.TryGetValue(project, out var workerProject) ? workerProject : null;
  }
}
