/*
 * Mirrors the backend's project model into the worker once the worker has started, working on the
 * protocol thread. For each loaded backend project, a SqlProject is built once the project reports
 * it is initialized. It is fed by the backend's delta and document-change events and registered in
 * ProjectsStorage for that project's lifetime. Problems from the project's SQL models flow back
 * into the backend project's problem list. Unloaded projects are registered and unregistered the
 * same way.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Model;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.Projects.Rd.Translators;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Projects.Rd;

internal class RdBackendProjectModelListener : IWorkerInitializedListener
{
  private readonly ProjectsStorage _projectsStorage;
  private readonly SqlModelsManager _sqlModelsManager;
  private readonly SqlProjectModelLock _projectModelLock;
  private readonly ILog _log = Log.GetLog<RdBackendProjectModelListener>();

  public RdBackendProjectModelListener(ProjectsStorage projectsStorage, SqlModelsManager sqlModelsManager,
    SqlProjectModelLock projectModelLock)
  {
    _projectsStorage = projectsStorage;
    _sqlModelsManager = sqlModelsManager;
    _projectModelLock = projectModelLock;
  }

  public void WorkerInitialized(RdModels rdModels)
  {
    var rdBackend = rdModels.Backend;
    var backendLifetime = rdBackend.Lifetime;
    rdBackend.InvokeOrQueue(() =>
    {
      rdBackend.Model.LoadedProjects.View(backendLifetime, (projectLifetime, projectGuid, rdProject) =>
      {
        rdProject.Initialized.AdviseOnce(projectLifetime, _ =>
        {
          var project = new SqlProject(projectGuid, rdProject.ProjectFilePath, rdProject.IsSdkBased, _projectModelLock);

          ListenToProjectChanges(projectLifetime, rdProject, project);

          // Bracket adds the project now and removes it when projectLifetime ends, so storage
          // lists it only while the backend does, and only after initialization.
          projectLifetime.Bracket(() => _projectsStorage.AddProject(project),
            () =>
            {
              _projectsStorage.RemoveProject(project);
            });
        });


        // Mirrors the problems of this project's model into this project's list. Each problem is
        // added while it lives and removed when its lifetime ends.
        _sqlModelsManager.SqlModels.View(backendLifetime, (modelLifetime, modelKey, sqlModel) =>
        {
          // All SQL models are viewed here, so models that belong to other projects are skipped by
          // comparing GUIDs.
          if (modelKey.ProjectGuid != projectGuid)
            return;
          sqlModel.ViewProblems(modelLifetime, (problemLifetime, problem) =>
          {
            var rdProblem = problem.ToRdProblemBackend();
            problemLifetime.Bracket(
              () =>
              {
                // Both the add and the matching remove are queued against projectLifetime, so they
                // are tied to the project entry rather than to the problem's own lifetime.
                rdBackend.QueueIfAlive(projectLifetime, () =>
                {
                  rdProject.Problems.Add(rdProblem);
                });
              },
              () =>
              {
                rdBackend.QueueIfAlive(projectLifetime, () =>
                {
                  rdProject.Problems.Remove(rdProblem);
                });
              });
          });
        });
      });


      rdBackend.Model.UnloadedProjects.View(backendLifetime, (projectLifetime, projectGuid, rdProject) =>
      {
        // The same instance is captured for removal, so the set drops exactly the object it was
        // given.
        var unloadedProject = new UnloadedSqlProject(projectGuid, FileSystemPath.Parse(rdProject.ProjectFilePath));
        projectLifetime.Bracket(() => _projectsStorage.AddUnloadedProject(unloadedProject),
          () =>
          {
            _projectsStorage.RemoveUnloadedProject(unloadedProject);
          });
      });
    });
  }

  private void ListenToProjectChanges(Lifetime lifetime, RdLoadedSqlProject rdSqlProject, SqlProject project)
  {
    rdSqlProject.ProjectModelDelta.Advise(lifetime, delta =>
    {
      ApplyDelta(project, delta);
    });

    // Text edits go straight to UpdateFile, which records nothing for a path the project doesn't
    // hold.
    rdSqlProject.DocumentChange.Advise(lifetime, change => project.UpdateFile(change.Path, change.Text));
  }

  private void ApplyDelta(SqlProject project, RdSqlProjectChanges delta)
  {
    // The write lock and a bulk update cover the whole delta, so ProjectChanged listeners see one
    // change after all steps. If a step throws, the using blocks still close the bulk update, so
    // the steps already applied are reported, and the error is only logged.
    try
    {
      using (_projectModelLock.UsingWriteLock())
      using (project.BeginBulkUpdate())
      {
        // Deletions run before creations, so a path both deleted and created in one delta ends up
        // present with the new text. Variables follow the same order, which lets a delta redefine
        // a name that the dictionary's Add would otherwise reject as a duplicate.
        foreach (var deletedFile in delta.FilesChanges.FilesToDelete)
          project.RemoveFile(deletedFile);

        foreach (var newFile in delta.FilesChanges.FilesToCreate)
          project.AddFile(newFile.Path, newFile.Text, newFile.QuotedIdentifier, newFile.AnsiNulls);

        foreach (var property in delta.PropertiesChanges)
          project.SetProperty(property.Name, property.Value);

        foreach (var deletedVariable in delta.VariablesChanges.VariablesToDelete)
          project.RemoveVariable(deletedVariable);

        foreach (var createVariable in delta.VariablesChanges.VariablesToCreate)
          project.AddVariable(createVariable.Name, createVariable.DefaultValue);
      }
    }
    catch (Exception ex)
    {
      _log.Error(ex, "Failed to apply delta");
    }
  }
}
