/*
 * Runs the schema-compare result's script generation as an operation and returns its result
 * without waiting. A failed generation becomes an OperationFailedException.
 */
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.Running;

namespace Rider.Sqlproj.Worker.Operations.SchemaCompare;

public class GenerateDeployScriptForSchemaCompareOperation(
    Lifetime lifetime,
    SchemaCompareResult schemaComparisonResult)
    : IOperation<SchemaCompareScriptGenerationResult>
{
    public string Name => "Generating deployment script";

    public Lifetime Lifetime { get; } = lifetime;

    public Task<SchemaCompareScriptGenerationResult> Execute(IOperationContext context)
    {
        // A null database name is passed, and the lifetime serves as the cancellation token.
        var scriptGenerationResult = schemaComparisonResult.GenerateScript(null, Lifetime);
        if (!scriptGenerationResult.Success)
        {
            // The reported message is used when present; otherwise the text falls back to the
            // message of the attached exception.
            throw new OperationFailedException(scriptGenerationResult.Message ?? scriptGenerationResult.Exception.Message);
        }

        return Task.FromResult(scriptGenerationResult);
    }
}
