/*
 * Mirrors every operation the runner starts into the frontend model once the worker is
 * initialized. Each operation gets its own lifetime, stored by operation id. Its status, log,
 * start time and end time subscriptions and its entry in the frontend's Operations map all live on
 * that lifetime. When the frontend asks to remove an operation, terminating that lifetime drops
 * the subscriptions and removes the entry together.
 */
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Publish.Rd;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Operations.Rd;

internal class RdOperationsHost : IWorkerInitializedListener
{
    private readonly OperationsRunner _operationsRunner;
    /// <summary>
    /// Keyed by operation id. Entries are added on the model's queue and removed only by a
    /// RemoveOperation request, so an operation the frontend never removes keeps its lifetime
    /// alive.
    /// </summary>
    private readonly Dictionary<Guid, LifetimeDefinition> _operationLifetimes;
    public RdOperationsHost(OperationsRunner operationsRunner)
    {
        _operationsRunner = operationsRunner;
        _operationLifetimes = new();
    }
    public void WorkerInitialized(RdModels rdModels)
    {
        var frontendModel = rdModels.Frontend;
        var lifetime = frontendModel.Lifetime;
        frontendModel.InvokeOrQueue(() =>
            {
                frontendModel.Model.RemoveOperation.Advise(lifetime, operationId =>
                    {
                        if (_operationLifetimes.Remove(operationId, out var operationLifetimeDefinition))
                        {
                            operationLifetimeDefinition.Terminate();
                        }
                    }
                );
            }
        );
        _operationsRunner.ListenToOperations(lifetime, operation => AddOperation(frontendModel, operation));
    }
    private void AddOperation(RdModel<SqlProjWorkerToFrontendModel> model, IOperationState operationState)
    {
        var operationLifetimeDefinition = new LifetimeDefinition();
        var operationLifetime = operationLifetimeDefinition.Lifetime;
        var rdOperation = RdOperationFactory.Create(operationLifetime, model, operationState);
        operationState.Status.AdviseOn(model, operationLifetime, status => rdOperation.Status.SetValue(status.ToRd()));
        operationState.Log.AdviseOn(model, operationLifetime, status => rdOperation.Output.Add(status.ToRd()));
        operationState.StartTime.AdviseOn(model, operationLifetime, startTime => rdOperation.StartTime.SetValue(startTime));
        operationState.EndTime.AdviseOn(model, operationLifetime, startTime => rdOperation.EndTime.SetValue(startTime));
        model.Queue(() =>
            {
                _operationLifetimes[rdOperation.Id] = operationLifetimeDefinition;
                // Bracket adds the operation to the frontend's Operations map now and removes it
                // when the lifetime is terminated, for example by a RemoveOperation request for
                // this id.
                operationLifetime.Bracket(
                    () => model.Model.Operations.Add(rdOperation.Id, rdOperation),
                    () => model.Model.Operations.Remove(rdOperation.Id)
                );
            }
        );
    }
}
