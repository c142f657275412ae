/*
 * Mirrors the solution's synchronized SQL projects into SqlProject objects, the worker projects
 * storage and the backend model's loaded and unloaded project maps. Start creates objects for
 * projects that are already loaded, then follows change-manager events. Each created project gets
 * a nested lifetime kept in a map, and removing the project terminates that lifetime and clears
 * the map, storage and model entries.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains;
using JetBrains.Application;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.DocumentManagers;
using Rider.Sqlproj.Host.Extensions;

namespace Rider.Sqlproj.Host.Projects;

internal class SqlProjWorkerProjectModelSynchronizer
{
    /// <summary>
    /// One lifetime per created project; terminating it ends the SqlProject built on it.
    /// </summary>
    private readonly Dictionary<IProject, LifetimeDefinition> _projectToDefinitionMap = new();

    private readonly Lifetime _lifetime;
    private readonly ISolution _solution;
    private readonly SqlProjWorkerProjectsStorage _projectsStorage;
    private readonly IDocumentHost _documentHost;
    private readonly DocumentManager _documentManager;
    private readonly SqlProjWorkerToBackendModel _sqlProjWorkerToBackendModel;
    private readonly ChangeManager _changeManager;

    public SqlProjWorkerProjectModelSynchronizer(Lifetime lifetime, ISolution solution,
        SqlProjWorkerProjectsStorage projectsStorage, IDocumentHost documentHost, DocumentManager documentManager,
        SqlProjWorkerToBackendModel sqlProjWorkerToBackendModel, ChangeManager changeManager)
    {
        _lifetime = lifetime;
        _solution = solution;
        _projectsStorage = projectsStorage;
        _documentHost = documentHost;
        _documentManager = documentManager;
        _sqlProjWorkerToBackendModel = sqlProjWorkerToBackendModel;
        _changeManager = changeManager;
    }

    public void Start()
    {
        // Existing projects are created before the change subscription, so only later additions
        // come through ProcessChanges.
        CreateLoadedProjects();
        ListenToUnloadedProjects();
        _changeManager.Changed.Advise(_lifetime, ProcessChanges);
    }

    /// <summary>
    /// All removals in a batch run before any addition, so entries freed by a removal are gone
    /// before an addition from the same batch is processed.
    /// </summary>
    private void ProcessChanges(ChangeEventArgs changeEventArgs)
    {
        var changes = changeEventArgs.ChangeMap
            .GetChange<ProjectModelChange>(_solution)
            .GetProjectsChanges()
            .ToArray();

        foreach (var (project, change) in changes)
        {
            ProcessProjectRemove(change, project);
        }

        foreach (var (project, change) in changes)
        {
            ProcessProjectAdd(change, project);
        }

        // to make sure project model was updated before it going to be processed in worker project
        foreach (var (project, change) in changes)
        {
            // Projects that were not created here, such as non-SQL ones, return null and are
            // skipped.
            _projectsStorage.GetWorkerProject(project)?.ProcessChanges(change);
        }
    }

    private void ProcessProjectRemove(ProjectModelChange change, IProject project)
    {
        if (change.IsRemoved)
        {
            RemoveProject(project);
        }
    }

    private void ProcessProjectAdd(ProjectModelChange change, IProject project)
    {
        // An added project gets a worker project only if it is both a SQL project and a
        // synchronized project, the same filter used at start.
        if (change.IsAdded && project.IsSqlProject() && project.IsSyncProject())
        {
            CreateProject(project);
        }
    }

    private void CreateLoadedProjects()
    {
        var sqlProjects = _solution.GetAllProjects()
            .Where(x => x.IsSqlProject() && x.IsSyncProject());
        foreach (var project in sqlProjects)
        {
            CreateProject(project);
        }
    }

    private void ListenToUnloadedProjects()
    {
        var component = _solution.ProjectsHostContainer().GetComponent<SolutionHostSync>();
        var solutionUnloadLifetime = _solution.GetSolutionLifetimes().UntilSolutionCloseLifetime;
        // Each project in the unloaded set is published to the backend model keyed by its mark's
        // GUID. It is removed again when its per-item lifetime ends, which happens no later than
        // solution close.
        component.UnloadedProjects.View(solutionUnloadLifetime, (projectLifetime, project) =>
        {
            var rdUnloadedSqlProject = new RdUnloadedSqlProject(project.ProjectMark.Location.FullPath);
            projectLifetime.OnTermination(() => _sqlProjWorkerToBackendModel.UnloadedProjects.Remove(project.ProjectMark.Guid));
            _sqlProjWorkerToBackendModel.UnloadedProjects.Add(project.ProjectMark.Guid, rdUnloadedSqlProject);
        });
    }

    private void CreateProject(IProject project)
    {
        var definition = _lifetime.CreateNested();
        // Dictionary.Add throws if the project already has an entry, so a project must be removed
        // before it is created again.
        _projectToDefinitionMap.Add(project, definition);
        
        var sqlProject = new SqlProject(definition.Lifetime, project, _documentHost, _documentManager);
        _sqlProjWorkerToBackendModel.LoadedProjects.Add(project.Guid, sqlProject.RdDatabaseProject);
        
        // Initialized is set only after the project is in LoadedProjects.
        sqlProject.RdDatabaseProject.Initialized.Set(true);
        _projectsStorage.AddProject(project, sqlProject);
    }

    private void RemoveProject(IProject project)
    {
        // The map entry is removed after its lifetime is ended.
        _projectToDefinitionMap.GetValueSafe(project)?.Terminate();
        _projectToDefinitionMap.Remove(project);
        // For a project never created here, the map lookup yields null and the map and storage
        // removals find nothing to remove.
        _projectsStorage.RemoveProject(project);
        _sqlProjWorkerToBackendModel.LoadedProjects.Remove(project.Guid);
    }
}
