/*
 * Handles frontend add and edit requests for SQLCMD variables. Each handler asserts the main
 * thread, takes a read lock, resolves the target project from its view id, and runs the change
 * inside an MSBuild edit session for that project.
 */
using JetBrains.Application.Threading;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.Model;
using Rider.Sqlproj.Host.MsBuild.Extensions;
using Rider.Sqlproj.Host.MsBuild.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.Variables;

[SolutionComponent]
public class VariablesEditor
{
    private IShellLocks myLocks;
    private ISolution mySolution;
    private ProjectModelViewHost myViewHost;

    public VariablesEditor(IShellLocks locks, ISolution solution, ProjectModelViewHost viewHost)
    {
        myLocks = locks;
        mySolution = solution;
        myViewHost = viewHost;
    }

    public void AddVariable(RdAddVariable addVariableRequest)
    {
        myLocks.AssertMainThread();
        using var _  = myLocks.UsingReadLock();
        var project = myViewHost.GetItemOrThrow<IProject>(addVariableRequest.ProjectId);
        
        mySolution.EditMsBuildSqlProject(project, session =>
        {
            // Only the name and default value come from the request; the session generates the
            // Value metadata.
            session.AddSqlCmdVariable(addVariableRequest.Name, addVariableRequest.DefaultValue);
        });
    }

    public void EditVariable(RdEditVariable editVariableRequest)
    {
        myLocks.AssertMainThread();
        using var _  = myLocks.UsingReadLock();
        var project = myViewHost.GetItemOrThrow<IProject>(editVariableRequest.ProjectId);
        // The variable's current Name, read from the view-host entity, becomes the old name that
        // the session matches against each item's Include.
        var variable = myViewHost.GetItemOrThrow<SqlCmdVariable>(editVariableRequest.Id);
        
        mySolution.EditMsBuildSqlProject(project, session =>
        {
            session.EditSqlCmdVariable(variable.Name, editVariableRequest.Name, editVariableRequest.DefaultValue);
        });
    }
}
