/*
 * Writes a schema-compare result into a SQL project and then registers the file changes with the
 * project. First, under the model read lock, it looks up the project by path and takes its folder,
 * GUID and extract layout. Second, DacFx writes the changed scripts into that folder. Third, the
 * added, deleted and changed file lists go to the project changes applier. A failure at any step
 * throws OperationFailedException, and a later step never runs after an earlier one fails.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.Operations.SchemaCompare;

public class UpdateTargetProjectOperation(
    Lifetime operationLifetime,
    SchemaCompareResult schemaComparisonResult,
    SqlProjectModelLock projectModelLock,
    ProjectsStorage projectsStorage,
    IProjectChangesApplier applier,
    ProjectSchemaCompareParticipant projectSchemaCompareParticipant,
    DacExtractTarget? extractTargetOverride = default)
    : IOperation<SchemaComparePublishProjectResult>
{
    public string Name => $"Updating project {projectSchemaCompareParticipant.Name}";

    public Lifetime Lifetime { get; } = operationLifetime;

    public async Task<SchemaComparePublishProjectResult> Execute(IOperationContext context)
    {
        var (projectFolder, projectGuid, folderStructure) = GetProjectInfo();

        var result = schemaComparisonResult.PublishChangesToProject(projectFolder, folderStructure);
        if (!result.Success)
        {
            throw new OperationFailedException(result.ErrorMessage);
        }

        var applied = await ApplyChanges(projectGuid, result);
        if (!applied.Succeed)
        {
            throw new OperationFailedException(applied.Exception.Message);
        }

        return result;
    }

    private (string, Guid, DacExtractTarget) GetProjectInfo()
    {
        // The read lock covers only this lookup and is released when the method returns, before
        // any files are written.
        using var _ = projectModelLock.UsingReadLock();
        var targetProject = projectsStorage.GetProject(projectSchemaCompareParticipant.PathToProject);
        if (targetProject == null)
        {
            // A project that is missing from storage fails the operation and names the
            // participant.
            throw new OperationFailedException($"Could not find project: {projectSchemaCompareParticipant.Name}");
        }

        var projectFolder = targetProject.ProjectFolderPath.FullPath;
        return (projectFolder, targetProject.ProjectGuid, GetExtractTarget(targetProject));
    }

    private DacExtractTarget GetExtractTarget(SqlProject project)
    {
        if (extractTargetOverride.HasValue)
        {
            return extractTargetOverride.Value;
        }

        // Priority order: the caller's override, then the project's DefaultFileStructure, then
        // SchemaObjectType.
        return GetExtractTargetFromFolderStructure(project) ?? DacExtractTarget.SchemaObjectType;
    }

    private static DacExtractTarget? GetExtractTargetFromFolderStructure(SqlProject project)
    {
        var defaultFileStructure = project.GetPropertyAsEnum<SqlProjFileStructure>("DefaultFileStructure");
        // An unset or unparsable property gives null, which lets the caller fall back to its
        // default.
        return defaultFileStructure is not { } fileStructure ? null : AsDacExtractTarget(fileStructure);
    }

    /// <summary>
    /// The DacFx file sequences are copied into lists before they are handed to the applier.
    /// </summary>
    private Task<Result<Unit>> ApplyChanges(Guid projectGuid, SchemaComparePublishProjectResult result) =>
        applier.ApplyChanges(Lifetime, projectGuid, result.AddedFiles.ToList(), result.DeletedFiles.ToList(),
            result.ChangedFiles.ToList());

    private static DacExtractTarget AsDacExtractTarget(SqlProjFileStructure fileStructure)
    {
        // BySchemaAndSchemaType maps to SchemaObjectType, BySchema to Schema, and BySchemaType to
        // ObjectType. Any other value throws ArgumentOutOfRangeException.
        return fileStructure switch
        {
            SqlProjFileStructure.BySchemaAndSchemaType => DacExtractTarget.SchemaObjectType,
            SqlProjFileStructure.BySchema => DacExtractTarget.Schema,
            SqlProjFileStructure.BySchemaType => DacExtractTarget.ObjectType,
            _ => throw new ArgumentOutOfRangeException(nameof(fileStructure), fileStructure, null)
        };
    }
}
