/*
 * Records, per loaded SQL project, the SQLCMD variables and database references read from its
 * MSBuild evaluation, and announces each new record. The project host calls OnProjectLoaded, which
 * builds an SqlProjInfo for a single-part SQL project, stores it in a concurrent map keyed by
 * project mark, then fires ProjectLoaded. GetProjectInfo reads that same map, and a load without
 * an MSBuild project drops the entry.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Update;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;

[SolutionInstanceComponent]
internal class SqlProjectMsBuildListener : IMsBuildProjectListener
{
    /// <summary>
    /// Holds only the latest info per project mark, because a later load replaces the earlier one.
    /// </summary>
    private readonly ConcurrentDictionary<IProjectMark, SqlProjInfo> myProjectInfoMap = new();
    private readonly Signal<SqlProjInfo> myProjectLoaded = new();
    public ISource<SqlProjInfo> ProjectLoaded => myProjectLoaded;

    public void OnProjectLoaded(IProjectMark projectMark, IProjectDescriptor projectDescriptor,
        MsBuildProject? msBuildProject)
    {
        if (msBuildProject is null)
        {
            // With no MSBuild project there is nothing to describe, so any stored info is dropped.
            // Non-SQL projects and projects without a single part return below without touching
            // the map, which keeps any earlier entry.
            myProjectInfoMap.TryRemove(projectMark, out _);
            return;
        }

        if (!projectMark.IsSqlProject())
            return;

        var projectPart = msBuildProject.Parts.SingleItem();
        if (projectPart is null)
            return;

        var sqlCmdVariables = GetSqlCmdVariables(projectPart);
        var references = GetReferences(msBuildProject.ProjectFilePath.Directory, projectPart);

        var projectInfo = new SqlProjInfo(projectMark, sqlCmdVariables, references);
        // The add path and the update path store the same object, so after this call the map holds
        // the newest info.
        myProjectInfoMap.AddOrUpdate(projectMark,
            _ => projectInfo,
            (_, _) => projectInfo);

        // This fires after the map update, so a subscriber that calls GetProjectInfo gets the info
        // just announced.
        myProjectLoaded.Fire(projectInfo);
    }

    public SqlProjInfo? GetProjectInfo([NotNull] IProjectMark mark) => myProjectInfoMap.TryGetValue(mark);

    private static Dictionary<string, RdSqlCmdVariable> GetSqlCmdVariables([NotNull] MsBuildProjectPart projectPart)
    {
        var variables = new Dictionary<string, RdSqlCmdVariable>();
        foreach (var sqlCmdVariable in projectPart.GetItems("SqlCmdVariable"))
        {
            var evaluatedInclude = sqlCmdVariable.EvaluatedInclude;
            var defaultValue = sqlCmdVariable.GetMetadata("DefaultValue")?.EvaluatedValue;
            var value = sqlCmdVariable.GetMetadata("Value")?.EvaluatedValue;
            // Add throws if two SqlCmdVariable items evaluate to the same include. Missing
            // metadata gives a null default or value.
            variables.Add(evaluatedInclude, new(evaluatedInclude, defaultValue, value));
        }

        return variables;
    }

    private static Dictionary<string, RdDatabaseProjectReference> GetReferences([NotNull] VirtualFileSystemPath projectFolder,
        [NotNull] MsBuildProjectPart projectPart) =>
        SqlProjectReferencesFactory.GetReferences(projectFolder, projectPart);
}
