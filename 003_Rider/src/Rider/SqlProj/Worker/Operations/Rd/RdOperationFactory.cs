/*
 * Picks the protocol model for an operation state by testing the concrete operation type, and
 * passes along its id, parent id, name and translated environment. Only the two deploy-script
 * operations carry a result to the frontend. Each one subscribes to the state's status and, once
 * the Succeeded flag appears, pushes the generated script text into the model's Result. Any
 * operation type not matched here falls back to RdOtherOperation.
 */
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations.Publish;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Operations.Rd;

internal static class RdOperationFactory
{
    public static RdOperation Create(Lifetime lifetime, RdModel<SqlProjWorkerToFrontendModel> model, IOperationState state)
    {
        if (state.Is<GenerateDeployScriptForPublishOperation>())
        {
            var rdOperation = new RdGenerateDeployScriptForPublish(state.Id, state.Parent?.Id, state.Name, state.Environment.ToRd());
            // HasFlag is used because a success can also carry HasWarnings. For example, Succeeded
            // | HasWarnings still publishes the script.
            state.Status.AdviseOn(model, lifetime, status =>
                {
                    if (status.HasFlag(OperationStatus.Succeeded))
                    {
                        rdOperation.Result.SetValue(state.GetResult<GenerateDeployScriptForPublishOperation, string>());
                    }
                }
            );
            return rdOperation;
        }
        if (state.Is<GenerateDeployScriptForSchemaCompareOperation>())
        {
            var rdOperation = new RdGenerateDeployScriptForSchemaCompare(state.Id, state.Parent?.Id, state.Name, state.Environment.ToRd());
            state.Status.AdviseOn(model, lifetime, status =>
                {
                    if (status.HasFlag(OperationStatus.Succeeded))
                    {
                        // Only the Script text of the schema-compare result is sent through this
                        // model.
                        var result = state.GetResult<GenerateDeployScriptForSchemaCompareOperation, SchemaCompareScriptGenerationResult>();
                        rdOperation.Result.SetValue(result.Script);
                    }
                }
            );
            return rdOperation;
        }
        if (state.Is<BuildProjectOperation>())
        {
            return new RdBuildProject(state.Id, state.Parent?.Id, state.Name, state.Environment.ToRd());
        }
        if (state.Is<DeployToDatabaseOperation>())
        {
            return new RdDeployToDatabase(state.Id, state.Parent?.Id, state.Name, state.Environment.ToRd());
        }
        // UpdateTargetDatabaseOperation reaches the frontend with the same RdDeployToDatabase
        // model as a deploy.
        if (state.Is<UpdateTargetDatabaseOperation>())
        {
            return new RdDeployToDatabase(state.Id, state.Parent?.Id, state.Name, state.Environment.ToRd());
        }
        return new RdOtherOperation(state.Id, state.Parent?.Id, state.Name, state.Environment.ToRd());
    }
}
