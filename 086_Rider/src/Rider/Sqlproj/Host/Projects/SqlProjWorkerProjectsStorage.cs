/*
 * Holds the worker SqlProject for each IProject, both in a map for lookup and in a viewable list
 * that subscribers can observe.
 */
using System.Collections.Concurrent;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace Rider.Sqlproj.Host.Projects;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
// MelbeTra disable once ClassNeverInstantiated.Global
internal class SqlProjWorkerProjectsStorage
{
    public IViewableList<SqlProject> Projects { get; } = new ViewableList<SqlProject>();
    private readonly IThreading _threading;
    private readonly ConcurrentDictionary<IProject, SqlProject> _map = new();

    public SqlProjWorkerProjectsStorage(IThreading threading)
    {
        _threading = threading;
    }

    public void AddProject(IProject project, SqlProject sqlProjWorkerProject)
    {
        _threading.AssertMainThread();
        // Adding and removing assert the main thread; a project already in the map is ignored, so
        // the list gets no duplicate.
        if (_map.TryAdd(project, sqlProjWorkerProject))
        {
            Projects.Add(sqlProjWorkerProject);
        }
    }

    public void RemoveProject(IProject project)
    {
        _threading.AssertMainThread();
        // The list is changed only when the map held the project, which keeps the list and the map
        // in step.
        if (_map.TryRemove(project, out var sqlProj))
        {
            Projects.Remove(sqlProj);
        }
    }

    public SqlProject? GetWorkerProject(IProject project)
    {
        // Lookups make no thread assertion and return null for unknown projects.
        if (_map.TryGetValue(project, out var workerProject))
        {
            return workerProject;
        }

        return null;
    }
}
