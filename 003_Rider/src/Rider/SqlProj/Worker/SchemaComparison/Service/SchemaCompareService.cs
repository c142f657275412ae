/*
 * Runs SSDT schema-compare operations on one data model and mirrors their outcome into the
 * protocol session. Each public operation passes an action, plus subscribe and unsubscribe
 * callbacks for the model's matching completion event, to ExecuteOperation. That method runs the
 * action, captures the event args, and afterwards syncs the session models and status through the
 * frontend protocol. Compare, script generation and target update go through reflection-built
 * delegates that prefer an overload taking a CancellationToken, fed from the Lifetime, while the
 * other operations call model methods directly.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.SchemaComparison.ScriptsGeneration;
using Rider.SqlProj.Worker.SchemaComparison.Translators;

namespace Rider.SqlProj.Worker.SchemaComparison.Service;

// This class holds most of the business logic for schema comparison.
// It operates on instances of model classes that come from SSDT.
internal class SchemaCompareService
{
  private readonly RdModel<SqlProjWorkerToFrontendModel> mySsdtWorkerFrontend;
  private readonly RdSchemaCompareSession mySchemaCompareSession;
  private readonly SchemaCompareDataModel myModel;
  private readonly ILog myLog;

  /// <summary>
  /// These are built once in the constructor from the method names, so the reflection lookup and
  /// expression compilation happen once per service instance, not once per call.
  /// </summary>
  private readonly MethodWithMissingOverload myCompare;
  private readonly MethodWithMissingOverload myGenerateScript;
  private readonly MethodWithMissingOverload myUpdateTarget;

  public SchemaCompareService(
    RdSchemaCompareSession schemaCompareSession,
    SchemaCompareDataModel model,
    RdModels rdModels,
    ILog logger)
  {
    myLog = logger;
    mySsdtWorkerFrontend = rdModels.Frontend;
    mySchemaCompareSession = schemaCompareSession;
    myModel = model;
    myCompare = new MethodWithMissingOverload(model, "Compare");
    myGenerateScript = new MethodWithMissingOverload(model, "GenerateScripts");
    myUpdateTarget = new MethodWithMissingOverload(model, "UpdateTarget");
  }

  /// <summary>
  /// The Lifetime is passed where a CancellationToken is expected and converts implicitly. It
  /// reaches the model only if the token overload was found.
  /// </summary>
  public SchemaCompareOperationResult<OperationEventArgs> Compare(
    Lifetime lifetime,
    Action<ProgressEventArgs>? progress = null) =>
    ExecuteOperation<OperationEventArgs>(
      lifetime,
      action: () => myCompare.Invoke(lifetime),
      attach: handler => myModel.CompareCompleted += handler,
      detach: handler => myModel.CompareCompleted -= handler,
      progress);

  public SchemaCompareOperationResult<GenerateScriptEventArgs> GenerateDeployScript(
    Lifetime lifetime,
    Action<ProgressEventArgs>? progress = null) =>
    ExecuteOperation<GenerateScriptEventArgs>(
      lifetime,
      action: () => myGenerateScript.Invoke(lifetime),
      attach: handler => myModel.GenerateScriptCompleted += handler,
      detach: handler => myModel.GenerateScriptCompleted -= handler,
      progress);

  public SchemaCompareOperationResult<UpdateTargetEventArgs> UpdateTarget(
    Lifetime lifetime,
    Action<ProgressEventArgs>? progress = null) =>
    ExecuteOperation<UpdateTargetEventArgs>(
      lifetime,
      action: () => myUpdateTarget.Invoke(lifetime),
      attach: handler => myModel.UpdateTargetCompleted += handler,
      detach: handler => myModel.UpdateTargetCompleted -= handler,
      progress);

  /// <summary>
  /// The model's out value is discarded, so the outcome comes back only through the
  /// SetIncludedCompleted event args.
  /// </summary>
  public SchemaCompareOperationResult<InclusionChangeEventArgs> TryToggleIncluded(Lifetime lifetime, SchemaDiffEntry entry) =>
    ExecuteOperation<InclusionChangeEventArgs>(
      lifetime,
      action: () => myModel.TryToggleIncluded(entry, out _),
      attach: handler => myModel.SetIncludedCompleted += handler,
      detach: handler => myModel.SetIncludedCompleted -= handler);

  public SchemaCompareOperationResult<InclusionChangeEventArgs> TrySetIncluded(
    Lifetime lifetime,
    SchemaDiffEntry entry,
    bool include) =>
    ExecuteOperation<InclusionChangeEventArgs>(
      lifetime,
      action: () => myModel.TrySetIncluded(entry, include, out _),
      attach: handler => myModel.SetIncludedCompleted += handler,
      detach: handler => myModel.SetIncludedCompleted -= handler);

  /// <summary>
  /// XOR flips just this flag and keeps the others. For example, a filter holding Equals_Objects
  /// and Not_Supported_Deploy becomes Not_Supported_Deploy alone, and calling it twice restores the
  /// original.
  /// </summary>
  public SchemaCompareOperationResult<OperationEventArgs> ToggleVisibilityOfEqualsObjects(Lifetime lifetime) =>
    SetFilter(lifetime, myModel.Filter ^ SchemaCompareFilterSetting.Equals_Objects);

  public SchemaCompareOperationResult<OperationEventArgs> ToggleVisibilityOfNotSupportedObjects(Lifetime lifetime) =>
    SetFilter(lifetime, myModel.Filter ^ SchemaCompareFilterSetting.Not_Supported_Deploy);

  public SchemaCompareOperationResult<OperationEventArgs> SetFilter(
    Lifetime lifetime,
    SchemaCompareFilterSetting filter) =>
    ExecuteOperation<OperationEventArgs>(
      lifetime,
      action: () => myModel.SetFilter(filter),
      attach: handler => myModel.SetFilterCompleted += handler,
      detach: handler => myModel.SetFilterCompleted -= handler);

  /// <summary>
  /// The protocol group-by value is converted to the SSDT setting before the model sees it.
  /// </summary>
  public SchemaCompareOperationResult<OperationEventArgs> SetGroupBy(
    Lifetime lifetime,
    RdSchemaCompareGroupBySetting groupBySetting) =>
    ExecuteOperation<OperationEventArgs>(
      lifetime,
      action: () => myModel.SetGroupBy(SchemaDiffInclusionStateTranslator.FromRd(groupBySetting)),
      attach: handler => myModel.SetGroupByCompleted += handler,
      detach: handler => myModel.SetGroupByCompleted -= handler);

  public SchemaCompareOperationResult<OperationEventArgs> SetSource(
    Lifetime lifetime,
    ISchemaCompareParticipant participant) =>
    ExecuteOperation<OperationEventArgs>(
      lifetime,
      action: () => myModel.SetSource(participant),
      attach: handler => myModel.SetSourceCompleted += handler,
      detach: handler => myModel.SetSourceCompleted -= handler);

  public SchemaCompareOperationResult<OperationEventArgs> SetTarget(
    Lifetime lifetime,
    ISchemaCompareParticipant participant) =>
    ExecuteOperation<OperationEventArgs>(
      lifetime,
      action: () => myModel.SetTarget(participant),
      attach: handler => myModel.SetTargetCompleted += handler,
      detach: handler => myModel.SetTargetCompleted -= handler);

  public SchemaCompareOperationResult<OperationEventArgs> Switch(Lifetime lifetime) =>
    ExecuteOperation<OperationEventArgs>(
      lifetime,
      action: () => myModel.Switch(),
      attach: handler => myModel.SwitchCompleted += handler,
      detach: handler => myModel.SwitchCompleted -= handler);

  // Wraps the execution of a schema compare operation. Attaches the event from SSDT.
  // Catches OperationCanceledException because SSDT does not catch it itself and would rethrow it.
  // Catches and logs other exceptions.
  // Sets the session status to the resulting event args.
  // Executes the action. This should trigger an event from SSDT.
  // Once an relevant event of type TEventArgs is raised, we consider it complete and return the event args.
  private SchemaCompareOperationResult<TEventArgs> ExecuteOperation<TEventArgs>(
    Lifetime lifetime,
    Action action,
    Action<EventHandler<TEventArgs>> attach,
    Action<EventHandler<TEventArgs>> detach,
    Action<ProgressEventArgs>? progress = null)
    where TEventArgs : OperationEventArgs
  {
    // Stays null if the action throws or never raises the completion event; the status is then
    // left as it was.
    TEventArgs? raisedEvent = null;

    // The handler only records the args. Because it is detached in finally, an event raised after
    // the action returns is missed, so the model must raise it before the action completes.
    void Callback(object? sender, TEventArgs e) => raisedEvent = e;

    void OnProgress(object? _, ProgressEventArgs args)
    {
      progress?.Invoke(args);
    }

    try
    {
      attach(Callback);

      // Progress is subscribed only when a callback was supplied. Otherwise the removal in finally
      // matches no subscription and changes nothing.
      if (progress != null)
        myModel.ProgressChanged += OnProgress;

      action();
    }
    catch (OperationCanceledException)
    {
      // We don't want to log this, SSDT throws this as well
    }
    catch (Exception e)
    {
      myLog.Error(e);
      // This return still runs the finally block, so the session is synced even after a failure.
      return SchemaCompareOperationResult<TEventArgs>.Failure();
    }
    finally
    {
      detach(Callback);
      myModel.ProgressChanged -= OnProgress;
      // Session sync and the status update are scheduled through the frontend model under the
      // lifetime. The models are synced on every path, including cancellation and failure, but the
      // status changes only if a completion event was captured.
      mySsdtWorkerFrontend.InvokeOrQueueIfAlive(lifetime,
        action: () =>
        {
          mySchemaCompareSession.SyncModels(myModel);
          if (raisedEvent != null)
            mySchemaCompareSession.Status.Value = (RdSchemaCompareOperationResultFlags)raisedEvent.ResultFlags;
        });
    }

    // After cancellation, or when no event fired, this is a success carrying null args, unlike the
    // Failure returned for other exceptions.
    return SchemaCompareOperationResult<TEventArgs>.Success(raisedEvent);
  }


  /// <summary>
  /// Calls a named instance method of SchemaCompareDataModel that may exist with a single
  /// CancellationToken parameter or with none. The overload is chosen at construction from
  /// whichever ones the loaded model type has.
  /// </summary>
  private class MethodWithMissingOverload
  {
    private readonly SchemaCompareDataModel myInstance;
    private readonly Action<CancellationToken>? myFuncWithCancellation;
    private readonly Action? myFuncWithoutCancellation;

    public MethodWithMissingOverload(SchemaCompareDataModel instance, string name)
    {
      myInstance = instance;
      (var methodWithToken, var methodWithoutToken) = FindMethod(name);
      // Either delegate stays null when no matching overload exists.
      if (methodWithToken != null)
        myFuncWithCancellation = CreateDelegateWithToken(instance, methodWithToken);

      if (methodWithoutToken != null)
        myFuncWithoutCancellation = CreateDelegateWithoutToken(instance, methodWithoutToken);
    }

    public void Invoke(CancellationToken cancellationToken)
    {
      // The token overload wins when both exist. Otherwise the token is ignored and the
      // parameterless method is called.
      if (myFuncWithCancellation != null)
      {
        myFuncWithCancellation(cancellationToken);
        return;
      }

      myFuncWithoutCancellation!();
    }

    private (MethodInfo?, MethodInfo?) FindMethod(string methodName)
    {
      // Non-public methods are included, so a non-public overload also qualifies.
      var methods = myInstance.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .Where(x =>
          x.Name == methodName);

      MethodInfo? methodWithCancellationToken = null;
      MethodInfo? methodWithoutCancellationToken = null;
      foreach (var methodInfo in methods)
      {
        var parameters = methodInfo.GetParameters();
        // The loop stops at the first token overload, so a parameterless overload listed after it
        // is never recorded. Invoke prefers the token overload, so that one is not needed.
        if (parameters.Length == 1 && parameters[0].ParameterType == typeof(CancellationToken))
        {
          methodWithCancellationToken = methodInfo;
          break;
        }

        if (parameters.Length == 0)
          methodWithoutCancellationToken = methodInfo;
      }

      return (methodWithCancellationToken, methodWithoutCancellationToken);
    }

    private static Action<CancellationToken> CreateDelegateWithToken(SchemaCompareDataModel dataModel,
      MethodInfo methodInfo)
    {
      // The model is embedded as a constant, so the compiled delegate is bound to this instance
      // and takes only the token, with no reflection invocation per call.
      var instance = Expression.Constant(dataModel);
      var cancellationToken = Expression.Parameter(typeof(CancellationToken), "cancellationToken");
      var call = Expression.Call(instance, methodInfo, cancellationToken);
      return Expression.Lambda<Action<CancellationToken>>(call, cancellationToken).Compile();
    }

    private static Action CreateDelegateWithoutToken(SchemaCompareDataModel dataModel, MethodInfo methodInfo)
    {
      // Same as the token variant, but the compiled lambda takes no parameters.
      var instance = Expression.Constant(dataModel);

      var call = Expression.Call(instance, methodInfo);
      return Expression.Lambda<Action>(call).Compile();
    }
  }
}
