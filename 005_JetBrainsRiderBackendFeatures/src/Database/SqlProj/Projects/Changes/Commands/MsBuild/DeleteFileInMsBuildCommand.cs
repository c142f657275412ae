/*
 * Removes a file's item from the MSBuild-backed SQL project as one SqlProjectUpdateCommand. The
 * constructor stores the project file, the session and the project mark. Execute asks
 * MsBuildProjectModelOperations.RemoveItem to drop the item that matches the file's project item
 * identity. Exceptions are logged with the file location and returned as a Failure status naming
 * the file.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Interruption;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;

internal class DeleteFileInMsBuildCommand : SqlProjectUpdateCommand
{
    private readonly IProjectFile myProjectFile;
    [NotNull] private readonly MsBuildProjectModelSession mySession;
    private readonly IProjectMark myProjectMark;
    private readonly ILogger myLogger = Logger.GetLogger<DeleteFileInMsBuildCommand>();

    public DeleteFileInMsBuildCommand(
        [NotNull] IProjectFile projectFile,
        [NotNull] MsBuildProjectModelSession session,
        [NotNull] IProjectMark projectMark)
    {
        myProjectFile = projectFile;
        mySession = session;
        myProjectMark = projectMark;
    }


    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
        try
        {
            // The item is found by the IProjectFile's identity, not by its path, within the
            // project given by the stored mark.
            MsBuildProjectModelOperations.RemoveItem(mySession, myProjectMark, myProjectFile.GetProjectItemIdentity());
            return SqlProjectUpdateCommandExecutionStatus.Success();
        }
        catch (Exception e)
        {
            myLogger.Error(e, $"Error deleting msbuild item: {myProjectFile.Location}");
            return SqlProjectUpdateCommandExecutionStatus.Failure(
                Strings.SqlProj_ProjectUpdate_Cannot_Remove_MsBuild_Item.Format(myProjectFile.Name));
        }
    }
}
