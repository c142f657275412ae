/*
 * Mirrors one project into its RdSqlProject protocol model. The constructor builds one helper per
 * model part (SQLCMD variables, references, properties, files, problems), performs an initial full
 * sync, watches the output assembly file, answers each update session by applying its changes to
 * the project, and starts tracking opened documents. Afterwards, project model changes are routed
 * to file add, file remove or property sync, recursing over child changes, while MSBuild project
 * info updates the SQLCMD variables and references. File problems are exposed to callers through
 * GetProblems and a subscription method.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.CmdVariables;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Files;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Problems;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Properties;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.References;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  internal class SqlProject : ISqlProjWorkerProject
  {
    private readonly SqlProjectSqlCmdVariables mySqlProjectSqlCmdVariables;
    private readonly SqlProjectReferences mySqlProjectReferences;
    private readonly SqlProjectProperties mySqlProjectProperties;
    private readonly SqlProjectFiles mySqlProjectFiles;
    private readonly SqlProjectFileProblems mySqlProjectFileProblems;
    private readonly Lifetime myProjectLifetime;
    private readonly IProject myProject;
    private readonly RdSqlProject myRdDatabaseProject;
    private readonly SqlProjectMsBuildListener mySqlProjectMsBuildListener;
    [NotNull] private readonly SqlProjectChangesApplier myChangesApplier;
    [NotNull] private readonly IFileSystemTracker myFileSystemTracker;

    public SqlProject(Lifetime projectLifetime, [NotNull] IProject project, [NotNull] IDocumentHost documentHost,
      [NotNull] DocumentManager documentManager, [NotNull] RdSqlProject rdDatabaseProject,
      [NotNull] SqlProjectMsBuildListener sqlProjectMsBuildListener, [NotNull] SqlProjectChangesApplier changesApplier,
      [NotNull] IFileSystemTracker fileSystemTracker)
    {
      myProjectLifetime = projectLifetime;
      myProject = project;
      myRdDatabaseProject = rdDatabaseProject;
      mySqlProjectMsBuildListener = sqlProjectMsBuildListener;
      myChangesApplier = changesApplier;
      myFileSystemTracker = fileSystemTracker;

      // Helpers must exist before DoInitialSync, which writes through them.
      mySqlProjectSqlCmdVariables = new SqlProjectSqlCmdVariables(rdDatabaseProject.SqlCmdVariables);
      mySqlProjectReferences = new SqlProjectReferences(projectLifetime, rdDatabaseProject.References, fileSystemTracker);
      mySqlProjectProperties = new SqlProjectProperties(rdDatabaseProject.Properties);
      mySqlProjectFiles = new SqlProjectFiles(documentHost, documentManager, rdDatabaseProject.Files);
      mySqlProjectFileProblems = new SqlProjectFileProblems(projectLifetime, rdDatabaseProject.Problems);

      DoInitialSync();
      ListenToOutputAssembly();

      // Each non-null update session is applied once and answered with its result.
      myRdDatabaseProject.UpdateSession.ViewNotNull(projectLifetime, ListenToChanges);

      mySqlProjectFiles.ViewOpenedDocuments(projectLifetime);
    }

    /// <summary>
    /// Additions and removals invoke the same handler, so the handler receives no indication of
    /// which event occurred.
    /// </summary>
    public void ListenToProblemsChanges(Lifetime lifetime, Action<SqlProjFileProblem> handler)
    {
      mySqlProjectFileProblems.ProblemAdded.Advise(lifetime, handler);
      mySqlProjectFileProblems.ProblemRemoved.Advise(lifetime, handler);
    }

    public IReadOnlyCollection<SqlProjFileProblem> GetProblems(VirtualFileSystemPath path) =>
      mySqlProjectFileProblems.GetProblems(path);

    public void ProcessChanges(ProjectModelChange change)
    {
      var projectModelElement = change.ProjectModelElement;
      switch (projectModelElement)
      {
        case IProjectFile projectFile:
          // Files whose properties changed or which changed externally are removed and then
          // re-added, which refreshes their entry; removal must come first.
          if (change.IsRemoved || change.IsMovedOut || change.IsPropertiesChanged || change.IsExternallyChanged)
            OnProjectFileRemove(projectFile, change);
          if (change.IsAdded || change.IsMovedIn || change.IsPropertiesChanged || change.IsExternallyChanged)
            OnProjectFileAdd(projectFile);
          break;

        // A removed project returns without visiting its child changes.
        case IProject _ when change.IsRemoved:
          return;

        case IProject _ when change.IsPropertiesChanged || change.IsTargetFrameworkChanged:
          SyncProjectProperties();
          break;
      }
      // Children are processed for file changes and other project changes, so nested changes under
      // folders are reached recursively.
      foreach (var projectModelChange in change.GetChildren())
        ProcessChanges(projectModelChange);
    }

    public void ProcessChanges(SqlProjInfo sqlProjInfo)
    {
      // Variables are synced before references.
      mySqlProjectSqlCmdVariables.Sync(sqlProjInfo.SqlCmdVariables);
      mySqlProjectReferences.Sync(sqlProjInfo.References);
    }

    private void SyncProjectProperties()
    {
      // Properties are taken from the configuration for the single target framework that
      // GetRandomTargetFrameworkId returns.
      var targetFrameworkId = myProject.GetRandomTargetFrameworkId();
      var projectConfiguration = myProject.ProjectProperties.TryGetConfiguration<IProjectConfiguration>(targetFrameworkId);
      mySqlProjectProperties.Sync(projectConfiguration);
    }

    private void OnProjectFileAdd([NotNull]IProjectFile projectFile) => mySqlProjectFiles.AddFile(projectFile);

    private void OnProjectFileRemove([NotNull] IProjectFile projectFile, [NotNull] ProjectModelChange change) =>
      mySqlProjectFiles.RemoveFile(projectFile, change);

    private void DoInitialSync()
    {
      // Every current project file is added before properties and MSBuild info are synced.
      var allProjectFiles = myProject.GetAllProjectFiles();
      foreach (var projectFile in allProjectFiles)
        OnProjectFileAdd(projectFile);

      SyncProjectProperties();

      var mark = myProject.GetProjectMark();
      // Without a project mark, no MSBuild info can be looked up, so variables and references stay
      // unsynced until a later MSBuild load event.
      if (mark == null)
        return;

      var projectInfo = mySqlProjectMsBuildListener.GetProjectInfo(mark);
      ProcessChanges(projectInfo);
    }

    private void ListenToOutputAssembly()
    {
      // Each non-null file tracker session gets a file watch bound to that session's lifetime,
      // which ends when the session is replaced or cleared.
      myRdDatabaseProject.FileTrackerSession.ViewNotNull(myProjectLifetime, (sessionLifetime, session) =>
      {
        var path = VirtualFileSystemPath.Parse(session.PathToFile, InteractionContext.SolutionContext);
        myFileSystemTracker.AdviseFileChanges(sessionLifetime, path, _ => { session.FileChanged(); });
      });
    }

    private void ListenToChanges(Lifetime lifetime, [NotNull] RdSqlProjectUpdateSession updateSession)
    {
      // The applier's result is sent back through the session so the other side learns the
      // outcome.
      var updateResult = myChangesApplier.Apply(myProject, updateSession.Changes);
      updateSession.Result(updateResult);
    }
  }
}
