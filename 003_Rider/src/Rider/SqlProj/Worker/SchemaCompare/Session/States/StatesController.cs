/*
 * Owns the schema compare session's current state and the services and parameters that every state
 * reaches through it. Each GoTo method builds a new state object, and GoToState makes it current
 * and enters it with the next lifetime from a sequence that ends the previous state's lifetime.
 * States publish their allowed actions through SetStatus. The compare, script and update
 * transitions check those flags before moving on. Transitions must run on the access scheduler,
 * and RunAsyncOnMainScheduler lets background work come back there.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal class StatesController
{
  /// <summary>
  /// Starts with no flags set, so every flag-guarded transition throws until some state has
  /// published a status.
  /// </summary>
  private readonly ViewableProperty<RdSchemaCompareActionStatusesFlags> _status = new(default(RdSchemaCompareActionStatusesFlags));
  /// <summary>
  /// Each Next call terminates the previously issued lifetime. The sequence is nested in the
  /// lifetime passed to the constructor.
  /// </summary>
  private readonly SequentialLifetimes _lifetimes;

  public StatesController(Lifetime lifetime,
                          SchemaComparisonParameters parameters,
                          IScheduler accessScheduler,
                          OperationsRunner operationsRunner,
                          OperationsFactory operationsFactory,
                          ISchemaCompareTreeListener treeListener)
  {
    _lifetimes = new(lifetime);
    AccessScheduler = accessScheduler;
    Parameters = parameters;
    TreeListener = treeListener;
    OperationsRunner = operationsRunner;
    OperationsFactory = operationsFactory;
  }

  public ISchemaCompareSessionState CurrentState { get; private set; }

  public IScheduler AccessScheduler { get; }
  public SchemaComparisonParameters Parameters { get; }
  public ISchemaCompareTreeListener TreeListener { get; }
  public OperationsRunner OperationsRunner { get; }
  public OperationsFactory OperationsFactory { get; }
  public IReadonlyProperty<RdSchemaCompareActionStatusesFlags> Status => _status;

  public void SetStatus(RdSchemaCompareActionStatusesFlags status)
  {
    _status.Set(status);
  }

  public async Task GoToInitialState(Func<ISchemaCompareSessionState, Task> beforeEnter = null)
  {
    var state = new InitialSchemaCompareSessionState(this);
    // beforeEnter runs before the state becomes current and before Enter publishes status, so
    // edits it makes on Parameters are reflected in the recomputed flags.
    if (beforeEnter != null)
    {
      await beforeEnter(state);
    }

    await GoToState(state);
  }

  public Task<SchemaComparisonResult> GoToComparingState(Lifetime lifetime, OperationEnvironment environment)
  {
    // Guards read the last published status. For example, an initial state with no target lacks
    // CanExecuteCompare, so this throws.
    if (!Status.Value.HasFlag(RdSchemaCompareActionStatusesFlags.CanExecuteCompare))
    {
      throw new SchemaCompareStateException("Comparison is not allowed", CurrentState.GetType());
    }

    var state = new ComparingSessionState(this, lifetime, environment);
    return GoToState(state);
  }

  public Task GoToComparisonCompletedState(SchemaCompareResult result)
  {
    var state = new ComparisonCompletedSessionState(this, result);
    return GoToState(state);
  }

  public Task<string> GoToGeneratingDeploymentScriptState(SchemaCompareResult result,
                                                          Lifetime lifetime,
                                                          OperationEnvironment environment)
  {
    if (!Status.Value.HasFlag(RdSchemaCompareActionStatusesFlags.CanExecuteGenerateScript))
    {
      throw new SchemaCompareStateException("Script generation is not allowed", CurrentState.GetType());
    }

    var state = new GeneratingDeploymentScriptSessionState(result, this, lifetime, environment);
    return GoToState(state);
  }

  public Task GoToUpdatingTargetState(SchemaCompareResult result,
                                      Lifetime lifetime,
                                      OperationEnvironment environment)
  {
    if (!Status.Value.HasFlag(RdSchemaCompareActionStatusesFlags.CanExecuteUpdateTarget))
    {
      throw new SchemaCompareStateException("Updating target is not allowed", CurrentState.GetType());
    }

    var state = new UpdatingTargetSessionState(result, this, lifetime, environment);
    return GoToState(state);
  }

  private async Task<T> GoToState<T>(ISchemaCompareSessionState<T> state)
  {
    // CurrentState is set before Enter is awaited, so during a long Enter such as target update
    // this state is already current. A state that transitions from inside its own Enter replaces
    // it again.
    AccessScheduler.AssertThread();
    CurrentState = state;
    return await state.Enter(_lifetimes.Next());
  }

  public Task<T> RunAsyncOnMainScheduler<T>(Func<Task<T>> action, CancellationToken? cancellationToken = null)
  {
    // StartNew with an async delegate yields a nested task, and Unwrap makes the returned task
    // finish with the inner result. Running on the access scheduler keeps the transitions inside
    // the action on the thread that GoToState asserts.
    return Task.Factory.StartNew(action, cancellationToken ?? CancellationToken.None, TaskCreationOptions.None, AccessScheduler.AsTaskScheduler()).Unwrap();
  }
}
