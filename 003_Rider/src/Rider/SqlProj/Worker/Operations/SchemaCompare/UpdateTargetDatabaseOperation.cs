/*
 * Publishes a schema-compare result to the target database. Every reported error is logged, even
 * when the publish succeeds. A failed publish then throws OperationFailedException with an empty
 * message, because the log already holds the details. On success the publish result is returned as
 * a completed task.
 */
using static System.Threading.Tasks.Task;
using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Publish;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;

namespace Rider.Sqlproj.Worker.Operations.SchemaCompare;

public class UpdateTargetDatabaseOperation(
    Lifetime operationLifetime,
    SchemaCompareResult schemaComparisonResult,
    DatabaseSchemaCompareParticipant participant)
    : IOperation<SchemaComparePublishResult>
{
    public string Name => $"Updating database {participant.Name}";

    public Lifetime Lifetime { get; } = operationLifetime;

    public Task<SchemaComparePublishResult> Execute(IOperationContext context)
    {
        var publishResult = schemaComparisonResult.PublishChangesToDatabase(cancellationToken: Lifetime);
        foreach (var error in publishResult.Errors)
        {
            context.Log(error.Message, error.MessageType.ToOutputKind());
        }

        if (!publishResult.Success)
            throw new OperationFailedException("");

        return FromResult(publishResult);
    }
}
