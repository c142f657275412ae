/*
 * Replaces an existing assembly reference in the MSBuild-backed SQL project with new reference
 * data, as one SqlProjectUpdateCommand. It follows the same path as the add-assembly command: it
 * builds item metadata from the new reference's properties and calls AddAssemblyReference with the
 * assembly path. It also gives MsBuildAddOrUpdateReference the identity of the existing
 * RdProjectItem. Exceptions are logged and returned as a Failure status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.Metadata.Utils;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;

internal class UpdateAssemblyReferenceInMsBuildCommand : SqlProjectUpdateCommand
{
    private readonly RdSqlProjectAddOrUpdateAssemblyReference myNewOrUpdatedReference;
    /// <summary>
    /// Its identity is passed to the action as existingReference, linking the new data to the
    /// current reference item.
    /// </summary>
    private readonly RdProjectItem myExistingReference;
    private readonly MsBuildProjectModelSession mySession;
    private readonly VirtualFileSystemPath myPathToAssembly;
    private readonly IProject myProject;
    private readonly ILogger myLogger = Logger.GetLogger<AddAssemblyReferenceToMsBuildCommand>();

    public UpdateAssemblyReferenceInMsBuildCommand(
        RdSqlProjectAddOrUpdateAssemblyReference newOrUpdatedReference,
        RdProjectItem existingReference,
        MsBuildProjectModelSession session,
        VirtualFileSystemPath pathToAssembly,
        IProject project)
    {
        myNewOrUpdatedReference = newOrUpdatedReference;
        myExistingReference = existingReference;
        mySession = session;
        myPathToAssembly = pathToAssembly;
        myProject = project;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
        try
        {
            var addReferenceAction =
                new MsBuildAddOrUpdateReference(myProject.GetSolution(), myProject, GetMetadata(myNewOrUpdatedReference),
                    mySession, existingReference: myExistingReference.Identity());

            // No assembly name or public key token is given here, so only the path identifies the
            // assembly.
            addReferenceAction.AddAssemblyReference(assemblyNameInfo: null, myPathToAssembly, knownPublicKeyToken: null);

            return SqlProjectUpdateCommandExecutionStatus.Success();
        }
        catch (Exception e)
        {
            // The log names the Path carried by the incoming reference data, while the user
            // message uses the resolved assembly file's name.
            myLogger.Error(e, $"Error writing new assembly content to {myNewOrUpdatedReference.Path}");
            return SqlProjectUpdateCommandExecutionStatus.Failure(
                Strings.SqlProj_ProjectUpdate_Cannot_Update_Reference.Format(myPathToAssembly.Name));
        }
    }

    /// <summary>
    /// Uses the same mapping as the add command, creating one metadata entry per property, in
    /// order, each with Well_Known set to false.
    /// </summary>
    private static List<RdItemMetadata> GetMetadata(RdSqlProjectAddOrUpdateAssemblyReference reference)
    {
        RdItemMetadata CreateMetadata(RdSqlProjectProperty projectProperty)
            => new(Name: projectProperty.Name, Value: projectProperty.Value, Well_Known: false);

        return reference.Properties.Select(CreateMetadata).ToList();
    }
}
