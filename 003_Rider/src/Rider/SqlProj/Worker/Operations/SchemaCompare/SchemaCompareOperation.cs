/*
 * Compares two schema-compare participants and wraps the outcome in a SchemaCompareResult. It
 * flushes documents first if either side is a project. It then builds the comparison from the
 * parameters and runs the blocking Compare on a pool thread, using the lifetime as the
 * cancellation token. Errors reported by the comparison are always logged to the context. An
 * invalid result becomes cancellation if the lifetime has ended, and OperationFailedException
 * otherwise.
 */
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.Publish;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.Operations.SchemaCompare;

public class SchemaCompareOperation(
    Lifetime operationLifetime,
    SchemaComparisonParameters schemaComparisonParameters,
    IDocumentsFlusher documentsFlusher)
    : IOperation<SchemaCompareResult>
{
    public string Name => $"Comparing {schemaComparisonParameters.Source.Value.Name} and {schemaComparisonParameters.Target.Value.Name}";

    public Lifetime Lifetime { get; } = operationLifetime;

    public async Task<SchemaCompareResult> Execute(IOperationContext context)
    {
        await PrepareParticipants();
        
        var schemaComparison = CreateSchemaComparison();
        // Task.Run keeps the synchronous Compare off the calling thread. The same token both stops
        // the compare and stops the task from starting if it is already cancelled.
        var schemaComparisonResult = await Task.Run(() => schemaComparison.Compare(cancellationToken: Lifetime),
            cancellationToken: Lifetime);
        if (!schemaComparisonResult.IsValid)
        {
            // An invalid result after the lifetime has ended is reported as cancellation, not
            // failure, and nothing is logged.
            if (Lifetime.IsNotAlive)
                throw new OperationCanceledException();
        }

        foreach (var error in schemaComparisonResult.GetErrors())
        {
            context.Log(error.Message, error.MessageType.ToOutputKind());
        }

        if (schemaComparisonResult.IsValid)
            return new SchemaCompareResult(schemaComparisonResult);
        // The message is empty because the details have already been written to the log.
        throw new OperationFailedException("");
    }

    private SchemaComparison CreateSchemaComparison()
    {
        var sourceParticipant = schemaComparisonParameters.Source.Value;
        var targetParticipant = schemaComparisonParameters.Target.Value;
        // Both participants must be set before a comparison can be built.
        if (sourceParticipant == null || targetParticipant == null)
        {
            throw new InvalidOperationException("This operation is not allowed for the current state of the session.");
        }

        return schemaComparisonParameters.AsSchemaComparison();
    }

    private async Task PrepareParticipants()
    {
        if (schemaComparisonParameters.Source.Value is ProjectSchemaCompareParticipant
            || schemaComparisonParameters.Target.Value is ProjectSchemaCompareParticipant)
        {
            await documentsFlusher.FlushAllDocuments(Lifetime);
        }
    }
}
