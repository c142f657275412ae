/*
 * Removes an existing reference item from the MSBuild-backed SQL project as one
 * SqlProjectUpdateCommand. It holds the RdProjectItem describing that reference, the session and
 * the project. Execute removes the item by its identity and reports success, or logs the exception
 * and returns a Failure status.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Interruption;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;

internal class DeleteReferenceInMsBuildCommand : SqlProjectUpdateCommand
{
    private readonly RdProjectItem myExistingReference;
    private readonly MsBuildProjectModelSession mySession;
    private readonly IProject myProject;
    private readonly ILogger myLogger = Logger.GetLogger<DeleteReferenceInMsBuildCommand>();

    public DeleteReferenceInMsBuildCommand(
        [NotNull] RdProjectItem existingReference,
        [NotNull] MsBuildProjectModelSession session,
        [NotNull] IProject project)
    {
        myExistingReference = existingReference;
        mySession = session;
        myProject = project;
    }


    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
        try
        {
            // Unlike the file deletion command, this one reads the project mark from the project
            // when Execute runs rather than receiving it in the constructor.
            MsBuildProjectModelOperations.RemoveItem(mySession, myProject.GetProjectMark(),
                myExistingReference.Identity());
            return SqlProjectUpdateCommandExecutionStatus.Success();
        }
        catch (Exception e)
        {
            // Both the log entry and the user-facing message name the reference by its
            // EvaluatedInclude value.
            myLogger.Error(e, $"Error removing assembly from MsBuild: {myExistingReference.EvaluatedInclude}");
            return SqlProjectUpdateCommandExecutionStatus.Failure(
                Strings.SqlProj_ProjectUpdate_Cannot_Remove_Reference.Format(myExistingReference.EvaluatedInclude));
        }
    }
}
