/*
 * Updates a SQL project from a database by chaining two child operations. The constructor only
 * accepts a database source and a project target, and it fixes the name from both. Execute creates
 * a schema compare through the context's factory and runs it as a child. It stops if the filtered
 * result shows no differences. Otherwise it runs a project update child with the chosen folder
 * structure.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;

namespace Rider.Sqlproj.Worker.Operations.Update;

public class UpdateProjectFromDatabaseOperation : IOperation<Unit>
{
    private readonly ProjectSchemaCompareParticipant _targetProject;
    private readonly SchemaComparisonParameters _schemaComparisonParameters;
    private readonly DacExtractTarget _folderStructure;

    public UpdateProjectFromDatabaseOperation(
        Lifetime operationLifetime,
        SchemaComparisonParameters schemaComparisonParameters,
        DacExtractTarget folderStructure)
    {
        // Both checks run at construction, so an unsupported pairing throws
        // InvalidOperationException before any child operation is created.
        if (schemaComparisonParameters.Target.Value is not ProjectSchemaCompareParticipant targetProject)
        {
            throw new InvalidOperationException("Only projects can be updated from a database");
        }

        if (schemaComparisonParameters.Source.Value is not DatabaseSchemaCompareParticipant sourceDatabase)
        {
            throw new InvalidOperationException("Only databases can be used to update a project");
        }

        _targetProject = targetProject;
        _schemaComparisonParameters = schemaComparisonParameters;
        _folderStructure = folderStructure;

        Lifetime = operationLifetime;
        Name = $"Updating project {targetProject.Name} from database {sourceDatabase.Name}";
    }

    public string Name { get; }
    public Lifetime Lifetime { get; }

    public async Task<Unit> Execute(IOperationContext context)
    {
        var operationsFactory = context.OperationsFactory;
        var compareOperation =
            operationsFactory.CreateSchemaCompare(Lifetime, _schemaComparisonParameters);
        var result = await context.RunChild(compareOperation);
        // IsEqual looks only at shown differences, so a compare with only hidden differences
        // leaves the project untouched.
        if (result.IsEqual)
        {
            return Unit.Instance;
        }

        var updateOperation =
            operationsFactory.CreateUpdateTargetProject(Lifetime, result, _targetProject, _folderStructure);
        await context.RunChild(updateOperation);

        return Unit.Instance;
    }
}
