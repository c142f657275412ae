/*
 * Keeps the set of worker projects and the protocol's Projects map in step with the solution's
 * project model. Construction first creates worker projects for all current sync projects, then
 * subscribes to MSBuild project loads and to project model changes. Each change batch runs in
 * three passes: removals, then additions, then forwarding every project change to its worker
 * project, if one exists. Each created project owns a LifetimeDefinition kept in
 * myProjectToDefinitionMap, and removal terminates it before dropping the project from storage and
 * from the protocol map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Project;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  internal partial class SqlProjWorkerProjectModelSynchronizer
  {
    private readonly ISolution mySolution;
    private readonly Lifetime myLifetime;
    private readonly SqlProjWorkerProjectsStorage myProjectsStorage;
    [NotNull] private readonly ProjectsFactory myProjectsFactory;
    [NotNull] private readonly SqlProjWorkerToBackendModel mySqlProjWorkerToBackendModel;
    /// <summary>
    /// Per-project lifetimes; terminating one ends everything bound to that project's worker.
    /// </summary>
    private readonly Dictionary<IProject, LifetimeDefinition> myProjectToDefinitionMap = new Dictionary<IProject, LifetimeDefinition>();

    public SqlProjWorkerProjectModelSynchronizer(Lifetime lifetime, [NotNull] ISolution solution,
      [NotNull] SqlProjectMsBuildListener msBuildListener, [NotNull] SqlProjWorkerProjectsStorage projectsStorage,
      [NotNull] ProjectsFactory projectsFactory,
      [NotNull] SqlProjWorkerToBackendModel sqlProjWorkerToBackendModel,
      [NotNull] ChangeManager changeManager)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myProjectsStorage = projectsStorage;
      myProjectsFactory = projectsFactory;
      mySqlProjWorkerToBackendModel = sqlProjWorkerToBackendModel;
      // Existing projects are created before the subscriptions are made, so later events find
      // their worker projects already registered.
      CreateProjects();
      msBuildListener.ProjectLoaded.Advise(myLifetime, ProcessMsBuildProjectLoad);
      changeManager.Changed2.Advise(myLifetime, ProcessChanges);
    }

    private void ProcessChanges([NotNull] ChangeEventArgs changeEventArgs)
    {
      var slnChange = changeEventArgs.ChangeMap.GetChange<ProjectModelChange>(mySolution);
      // Materialized because the changes are enumerated three times below.
      var projectChanges = slnChange.GetProjectsChanges().ToArray();
      // Removals run before additions, so a project flagged both removed and added is dropped and
      // then created again.
      foreach (var (project, projectModelChange) in projectChanges)
        ProcessProjectRemove(projectModelChange, project);
      foreach (var (project, projectModelChange) in projectChanges)
        ProcessProjectAdd(projectModelChange, project);

      // Runs after creation, so newly added projects also receive their changes; removed projects
      // are no longer in storage and yield null.
      foreach (var (project, projectModelChange) in projectChanges)
      {
        var workerProject = myProjectsStorage.GetWorkerProject(project);
        workerProject?.ProcessChanges(projectModelChange);
      }
    }

    private void ProcessMsBuildProjectLoad([NotNull] SqlProjInfo sqlProjInfo)
    {
      // The lookup runs under a main-thread read lock bound to myLifetime; a mark that no longer
      // resolves to a project is ignored.
      ShellLifetimes.StartMainRead(myLifetime, () =>
      {
        var project = mySolution.GetProjectByMark(sqlProjInfo.ProjectMark);
        if (project == null)
          return;

        var workerProject = myProjectsStorage.GetWorkerProject(project);
        workerProject?.ProcessChanges(sqlProjInfo);
      });
    }

    private void ProcessProjectRemove([NotNull] ProjectModelChange change, [NotNull] IProject project)
    {
      if (change.IsRemoved)
        RemoveProject(project);
    }

    private void ProcessProjectAdd([NotNull] ProjectModelChange change, [NotNull] IProject project)
    {
      if (change.IsAdded)
        CreateProject(project);
    }

    private void CreateProjects()
    {
      // Only projects passing IsSyncProject get worker projects at startup.
      var projects = mySolution.GetAllProjects().Where(x => x.IsSyncProject());
      foreach (var project in projects)
      {
        CreateProject(project);
      }
    }

    private void RemoveProject([NotNull] IProject project)
    {
      // GetValueSafe returns null for an unknown project, so removing a project that was never
      // created is a no-op here.
      var projectDefinition = myProjectToDefinitionMap.GetValueSafe(project);
      projectDefinition?.Terminate();
      myProjectToDefinitionMap.Remove(project);

      myProjectsStorage.RemoveProject(project);
      ((IDictionary<Guid, RdProject>) mySqlProjWorkerToBackendModel.Projects).Remove(project.Guid);
    }
  }
}
