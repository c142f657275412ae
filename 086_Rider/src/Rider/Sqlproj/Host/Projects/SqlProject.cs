/*
 * Mirrors one loaded SQL project to the worker process as incremental deltas over an
 * RdLoadedSqlProject. On construction it sends every project file plus the current properties and
 * SQLCMD variables. After that, project model changes are walked and turned into file, property
 * and variable entries by helper objects that share one DeltaBuilder per batch. Non-empty deltas
 * are pushed through the ProjectModelDelta property. File problems are kept in a separate
 * collection that callers can query by path or subscribe to.
 */
using System;
using System.Collections.Generic;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using Rider.Sqlproj.Host.Projects.CmdVariables;
using Rider.Sqlproj.Host.Projects.Files;
using Rider.Sqlproj.Host.Projects.Problems;
using Rider.Sqlproj.Host.Projects.Properties;
using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rd.Base;
using JetBrains.Util;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;

namespace Rider.Sqlproj.Host.Projects;

internal class SqlProject
{
    private readonly SqlProjectSqlCmdVariables _mySqlProjectSqlCmdVariables;
    private readonly SqlProjectProperties _mySqlProjectProperties;
    private readonly SqlProjectFiles _mySqlProjectFiles;
    private readonly SqlProjectFileProblems _mySqlProjectFileProblems;
    public RdLoadedSqlProject RdDatabaseProject { get; }


    private readonly Lifetime _myProjectLifetime;
    private readonly IProject _myProject;

    public SqlProject(
        Lifetime projectLifetime,
        IProject project,
        IDocumentHost documentHost,
        DocumentManager documentManager)
    {
        // The remote model carries the SDK-style flag and the project file's full path. It must
        // exist before the file and problem helpers are created, because they take it or its
        // Problems collection.
        RdDatabaseProject = new RdLoadedSqlProject(project.IsSdkSqlProject(), project.ProjectFile.Location.FullPath);
        _myProjectLifetime = projectLifetime;
        _myProject = project;
        _mySqlProjectSqlCmdVariables = new SqlProjectSqlCmdVariables();
        _mySqlProjectProperties = new SqlProjectProperties();
        _mySqlProjectFiles = new SqlProjectFiles(RdDatabaseProject, documentHost, documentManager);
        _mySqlProjectFileProblems = new SqlProjectFileProblems(projectLifetime, RdDatabaseProject.Problems);

        // The initial sync runs before opened documents are viewed, so the worker receives the
        // full file list first.
        DoInitialSync();
        _mySqlProjectFiles.ViewOpenedDocuments(projectLifetime);
    }

    public void ListenToProblemsChanges(Lifetime lifetime, Action<SqlProjFileProblem> handler)
    {
        // The same handler gets both additions and removals, so it receives the problem without
        // being told which of the two happened.
        _mySqlProjectFileProblems.ProblemAdded.Advise(lifetime, handler);
        _mySqlProjectFileProblems.ProblemRemoved.Advise(lifetime, handler);
    }

    public IReadOnlyCollection<SqlProjFileProblem> GetProblems(VirtualFileSystemPath path)
    {
        return _mySqlProjectFileProblems.GetProblems(path);
    }

    public void ProcessChanges(ProjectModelChange change)
    {
        var deltaBuilder = new DeltaBuilder();

        ProcessChangesRecursively(change, deltaBuilder);

        SendDeltaToWorker(deltaBuilder.Build());
    }

    private void ProcessChangesRecursively(ProjectModelChange change, DeltaBuilder deltaBuilder)
    {
        switch (change.ProjectModelElement)
        {
            case IProjectFile projectFile:
            {
                // A properties change or an external change matches both conditions, so the file
                // is removed and then added again in the same delta, which refreshes its entry.
                if (change.IsRemoved || change.IsMovedOut || change.IsPropertiesChanged || change.IsExternallyChanged)
                {
                    _mySqlProjectFiles.RemoveFile(projectFile, change, deltaBuilder);
                }

                if (change.IsAdded || change.IsMovedIn || change.IsPropertiesChanged || change.IsExternallyChanged)
                {
                    _mySqlProjectFiles.AddFile(projectFile, deltaBuilder);
                }

                break;
            }
            case IProject:
            {
                // A removed project stops here, and its child changes are not visited.
                if (change.IsRemoved)
                    return;
                
                if (change.IsPropertiesChanged || change.IsTargetFrameworkChanged)
                {
                    SyncProjectPropertiesAndVariables(deltaBuilder);
                }

                break;
            }
        }

        // Each child goes through ProcessChanges, so it builds and sends its own delta rather than
        // adding to the current deltaBuilder.
        foreach (var child in change.GetChildren())
        {
            ProcessChanges(child);
        }
    }

    private void SyncProjectPropertiesAndVariables(DeltaBuilder deltaBuilder)
    {
        // Properties and variables come from the single SQL project configuration, and both
        // helpers write into the same deltaBuilder.
        ISqlProjectConfiguration configuration = _myProject.ProjectProperties.AsSqlProjectProperties().GetSingleSqlProjectConfiguration();

        _mySqlProjectProperties.Sync(configuration, deltaBuilder);
        _mySqlProjectSqlCmdVariables.Sync(configuration.Variables, deltaBuilder);
    }

    private void DoInitialSync()
    {
        var deltaBuilder = new DeltaBuilder();
        
        foreach (var projectFile in _myProject.GetAllProjectFiles())
        {
            _mySqlProjectFiles.AddFile(projectFile, deltaBuilder);
        }

        SyncProjectPropertiesAndVariables(deltaBuilder);
        SendDeltaToWorker(deltaBuilder.Build());
    }

    private void SendDeltaToWorker(RdSqlProjectChanges delta)
    {
        // An empty delta, for example from a change that touched neither files nor the project,
        // leaves the property unset.
        if (!IsDeltaEmpty(delta))
        {
            RdDatabaseProject.ProjectModelDelta.Set(delta);
        }
    }

    private static bool IsDeltaEmpty(RdSqlProjectChanges delta)
    {
        return delta.FilesChanges.FilesToCreate.IsEmpty()
               && delta.FilesChanges.FilesToDelete.IsEmpty()
               && delta.PropertiesChanges.IsEmpty()
               && delta.VariablesChanges.VariablesToCreate.IsEmpty()
               && delta.VariablesChanges.VariablesToDelete.IsEmpty();
    }
}
