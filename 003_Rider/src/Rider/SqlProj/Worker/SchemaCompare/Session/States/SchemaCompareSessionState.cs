/*
 * Base class for schema compare session states, giving each state the controller's shared
 * parameters, operation factory and runner. Every action defaults to throwing
 * SchemaCompareStateException with the action name and the concrete state type. A derived state
 * therefore overrides only the actions valid in it. Enter defaults to completing with default(T),
 * where T is the result type that the controller's transition returns to its caller.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using Rider.Sqlproj.Worker.Operations;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Options;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal abstract class SchemaCompareSessionState<T>(StatesController controller) : ISchemaCompareSessionState<T>
{
  /// <summary>
  /// The other members forward to the controller on each access, so all states of one session share
  /// the same parameters object and services.
  /// </summary>
  protected StatesController Controller { get; } = controller;
  protected OperationsFactory OperationsFactory => Controller.OperationsFactory;
  protected SchemaComparisonParameters Parameters => Controller.Parameters;
  protected OperationsRunner OperationsRunner => Controller.OperationsRunner;

  /// <summary>
  /// The controller calls Enter with a fresh lifetime each time the state becomes current, and that
  /// lifetime ends when the next state is entered.
  /// </summary>
  public virtual Task<T> Enter(Lifetime stateActiveLifetime) => Task.FromResult<T>(default);

  public virtual Task SetSource(SchemaCompareParticipant participant) => throw new SchemaCompareStateException(nameof(SetSource), GetType());

  public virtual Task SetTarget(SchemaCompareParticipant participant) => throw new SchemaCompareStateException(nameof(SetTarget), GetType());

  public virtual Task Switch() => throw new SchemaCompareStateException(nameof(Switch), GetType());

  public virtual Task<SchemaComparisonResult> Compare(Lifetime lifetime, OperationEnvironment environment = null) => throw new SchemaCompareStateException(nameof(Compare), GetType());

  public virtual Task<string> GenerateDeployScript(Lifetime lifetime, OperationEnvironment environment = null)
    => throw new SchemaCompareStateException(nameof(GenerateDeployScript), GetType());

  public virtual Task UpdateTarget(Lifetime lifetime, OperationEnvironment environment = null)
    => throw new SchemaCompareStateException(nameof(UpdateTarget), GetType());

  public virtual Task SetPublishOptionValue(DeployOption<bool> option, bool value)
    => throw new SchemaCompareStateException(nameof(SetPublishOptionValue), GetType());

  public virtual Task ExcludeOrIncludeObject(DeployObjectType objectType, bool exclude) => throw new SchemaCompareStateException(nameof(ExcludeOrIncludeObject), GetType());

  public virtual (string Source, string Target) GetDiffScripts(int nodeId) => throw new SchemaCompareStateException(nameof(GetDiffScripts), GetType());

  public virtual InclusionOperationResult ToggleInclusion(int nodeId) => throw new SchemaCompareStateException(nameof(ToggleInclusion), GetType());

  public virtual void ExpandNode(int nodeId) => throw new SchemaCompareStateException(nameof(ExpandNode), GetType());
}

/// <summary>
/// The message joins the operation name with the short type name, for example "Switch is not
/// available in this state: UpdatingTargetSessionState". The controller's guards pass a full phrase
/// as operationName.
/// </summary>
public class SchemaCompareStateException : InvalidOperationException
{
  public SchemaCompareStateException(string operationName, Type stateType) : base($"{operationName} is not available in this state: {stateType.Name}")
  {
  }
}
