/*
 * Builds the concrete operations for schema comparison, project updates, builds, script generation
 * and publishing. Long-lived services are supplied once through the primary constructor: the model
 * lock, project storage, document flusher, change applier and builder. Each factory method passes
 * on only the services its operation uses, plus the lifetime and data from the caller. For the
 * operation types whose code appears here, constructing one does no comparing or publishing; that
 * work starts when a runner calls Execute. The factory is also exposed through IOperationContext,
 * so a running operation can create and run child operations.
 */
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations.Publish;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.Operations.Update;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Projects.Lock;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.Operations;

public class OperationsFactory(
    SqlProjectModelLock projectModelLock,
    ProjectsStorage projectsStorage,
    IDocumentsFlusher documentsFlusher,
    IProjectChangesApplier projectChangesApplier,
    IProjectsBuilder projectsBuilder)
{
    /// <summary>
    /// The document flusher is passed so the comparison can flush open documents first whenever
    /// either side is a project.
    /// </summary>
    public SchemaCompareOperation CreateSchemaCompare(
        Lifetime lifetime,
        SchemaComparisonParameters parameters)
    {
        return new SchemaCompareOperation(lifetime, parameters, documentsFlusher);
    }

    public GenerateDeployScriptForSchemaCompareOperation CreateGenerateUpdateTargetScript(
        Lifetime lifetime,
        SchemaCompareResult result)
    {
        return new GenerateDeployScriptForSchemaCompareOperation(lifetime, result);
    }

    /// <summary>
    /// Leaving folderStructure null lets the update operation take the layout from the project's
    /// DefaultFileStructure property, and fall back to SchemaObjectType if that is unset.
    /// </summary>
    public UpdateTargetProjectOperation CreateUpdateTargetProject(
        Lifetime lifetime,
        SchemaCompareResult result,
        ProjectSchemaCompareParticipant participant,
        DacExtractTarget? folderStructure = default)
    {
        return new UpdateTargetProjectOperation(lifetime, result, projectModelLock, projectsStorage,
            projectChangesApplier,
            participant, folderStructure);
    }

    /// <summary>
    /// The operation's constructor throws InvalidOperationException unless the target is a project
    /// and the source is a database, so a bad pairing fails here before anything runs.
    /// </summary>
    public UpdateProjectFromDatabaseOperation CreateUpdateProjectFromDatabase(
        Lifetime lifetime,
        SchemaComparisonParameters schemaComparisonParameters,
        DacExtractTarget folderStructure)
    {
        return new UpdateProjectFromDatabaseOperation(lifetime, schemaComparisonParameters, folderStructure);
    }

    public UpdateTargetDatabaseOperation CreateUpdateDatabase(
        Lifetime lifetime,
        SchemaCompareResult result,
        DatabaseSchemaCompareParticipant participant)
    {
        return new UpdateTargetDatabaseOperation(lifetime, result, participant);
    }

    public BuildProjectOperation CreateBuildProject(Lifetime lifetime, SqlProject sqlProject)
    {
        return new BuildProjectOperation(lifetime, sqlProject, projectsBuilder);
    }

    public GenerateDeployScriptForPublishOperation CreateGenerateDeployScript(Lifetime lifetime, SqlProject sqlProject,
        DacProfile profile)
    {
        return new GenerateDeployScriptForPublishOperation(lifetime, sqlProject, profile);
    }

    public GenerateDeploymentScriptOperation CreateGenerateDeploymentScript(Lifetime lifetime, DacProfile profile,
        string pathToDacpac)
    {
        return new GenerateDeploymentScriptOperation(lifetime, profile, pathToDacpac);
    }

    public PublishOperation CreatePublish(Lifetime lifetime, SqlProject sqlProject, DacProfile profile)
    {
        return new PublishOperation(lifetime, sqlProject, profile);
    }

    public DeployToDatabaseOperation CreateDeployToDatabase(Lifetime lifetime, DacProfile profile,
        string pathToDacpac)
    {
        return new DeployToDatabaseOperation(lifetime, profile, pathToDacpac);
    }
}
