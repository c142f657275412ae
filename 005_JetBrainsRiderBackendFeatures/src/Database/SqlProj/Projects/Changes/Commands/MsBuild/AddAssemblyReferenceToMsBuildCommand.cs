/*
 * Adds an assembly reference to an MSBuild-backed SQL project as a single SqlProjectUpdateCommand.
 * The constructor only stores the incoming reference data, the session, the resolved assembly path
 * and the project. Execute turns the reference's properties into item metadata and passes them,
 * with the path, to MsBuildAddOrUpdateReference. Any exception is logged and returned as a Failure
 * status instead of being thrown, and Rollback stays the empty base version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;

internal class AddAssemblyReferenceToMsBuildCommand : SqlProjectUpdateCommand
{
    /// <summary>
    /// Only its Properties are read here, and each one becomes a metadata entry on the new
    /// reference item.
    /// </summary>
    private readonly RdSqlProjectAddOrUpdateAssemblyReference myNewOrUpdatedReference;
    private readonly MsBuildProjectModelSession mySession;
    private readonly VirtualFileSystemPath myPathToAssembly;
    private readonly IProject myProject;
    private readonly ILogger myLogger = Logger.GetLogger<AddAssemblyReferenceToMsBuildCommand>();

    public AddAssemblyReferenceToMsBuildCommand(
        RdSqlProjectAddOrUpdateAssemblyReference newOrUpdatedReference,
        MsBuildProjectModelSession session,
        VirtualFileSystemPath pathToAssembly,
        IProject project)
    {
        myNewOrUpdatedReference = newOrUpdatedReference;
        mySession = session;
        myPathToAssembly = pathToAssembly;
        myProject = project;
    }


    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
        try
        {
            // Unlike the update command, no existingReference argument is given here.
            var addReferenceAction =
                new MsBuildAddOrUpdateReference(myProject.GetSolution(), myProject, GetMetadata(myNewOrUpdatedReference),
                    mySession);

            addReferenceAction.AddAssemblyReference(null, myPathToAssembly, knownPublicKeyToken: null);

            return SqlProjectUpdateCommandExecutionStatus.Success();
        }
        catch (Exception e)
        {
            // The log records the full path, while the user-facing failure text shows only the
            // file name.
            myLogger.Error(e, $"Error adding assembly to MsBuild: {myPathToAssembly}");
            return SqlProjectUpdateCommandExecutionStatus.Failure(
                Strings.SqlProj_ProjectUpdate_Cannot_Create_Reference.Format(myPathToAssembly.Name));
        }
    }

    /// <summary>
    /// Maps each property one-to-one and in order to metadata with Well_Known false, so an empty
    /// Properties list yields an empty metadata list.
    /// </summary>
    private static List<RdItemMetadata> GetMetadata(RdSqlProjectAddOrUpdateAssemblyReference reference)
    {
        RdItemMetadata CreateMetadata(RdSqlProjectProperty projectProperty)
            => new RdItemMetadata(Name: projectProperty.Name, Value: projectProperty.Value, Well_Known: false);

        return reference.Properties.Select(CreateMetadata).ToList();
    }
}
