/*
 * Edits a SQL project through its MSBuild project host. ExecuteHost resolves the project's mark
 * and host. If the host is MSBuild-based, the caller's action runs inside a solution transaction
 * on a sqlproj modification session wrapped around the host's edit session, and a reload of the
 * project is then requested. A project without a mark, without a host, or with a non-MSBuild host
 * is skipped silently, and the action never runs.
 */
using System;
using JetBrains.Application.Components;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using Rider.Sqlproj.Host.MsBuild.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.Extensions;

public static class ProjectHostExtensions
{
    public static void EditMsBuildSqlProject(this ISolution solution, IProject project, Action<MsBuildSqlprojModificationSession> action)
    {
        var solutionHost = solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
        ExecuteHost(solutionHost, project, (host, mark, projectItem) =>
        {
            if (host is not MsBuildProjectHost msBuildHost)
                return;

            solution.InvokeUnderTransaction(_ =>
            {
                msBuildHost.EditProject(mark, session =>
                {
                    var modificationSession = new MsBuildSqlprojModificationSession(project, session);
                    action(modificationSession);
                });
                // The reload is requested after EditProject returns, inside the same transaction,
                // and its returned task is not awaited.
                solutionHost.ReloadProjectAsync(mark, null);
            });
        });
    }

    /// <summary>
    /// Calls the action only when both the project mark and its host can be found; otherwise it
    /// returns without any signal to the caller.
    /// </summary>
    private static void ExecuteHost<TProjectItem>(ISolutionHost solutionHost, TProjectItem projectItem, Action<IProjectHost, IProjectMark, TProjectItem> action)
        where TProjectItem : IProjectElement
    {
        var projectMark = projectItem.GetProject().GetProjectMark();
        if (projectMark == null)
            return;

        var projectHost = solutionHost.GetProjectHost(projectMark);
        if (projectHost != null)
            action(projectHost, projectMark, projectItem);
    }
}
