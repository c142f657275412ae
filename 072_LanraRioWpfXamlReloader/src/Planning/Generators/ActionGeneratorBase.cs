/*
 * Connects the untyped IActionGenerator contract to typed overrides in subclasses. The untyped
 * CanHandle returns false for an operation of another type instead of casting it. The untyped Plan
 * casts directly, so callers must have checked CanHandle first. Each plan request is logged at
 * debug level before it is handed to the subclass.
 */
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators;

public abstract class ActionGeneratorBase<TOperation> : IActionGenerator<TOperation> where TOperation : Operation
{
  private static readonly ILogger ourLogger = LoggerProvider.Create<ActionGeneratorBase<TOperation>>();

  protected abstract bool CanHandle(TOperation operation, PlanContext context);

  protected abstract IEnumerable<PhasedAction> Plan(TOperation operation, PlanContext context);

  /// <summary>
  /// Default order value is 0; subclasses override it.
  /// </summary>
  public virtual int Order => 0;

  bool IActionGenerator.CanHandle(Operation operation, PlanContext context) =>
    operation is TOperation typedOperation && CanHandle(typedOperation, context);

  bool IActionGenerator<TOperation>.CanHandle(TOperation operation, PlanContext context) => CanHandle(operation, context);

  IEnumerable<PhasedAction> IActionGenerator.Plan(Operation operation, PlanContext context) =>
    ((IActionGenerator<TOperation>)this).Plan((TOperation)operation, context);

  IEnumerable<PhasedAction> IActionGenerator<TOperation>.Plan(TOperation operation, PlanContext context)
  {
    // This method is not an iterator, so the log line is written when Plan is called, while an
    // iterator-based subclass Plan only runs its body once the result is enumerated.
    ourLogger.LogDebug($"Planning: {operation}");
    return Plan(operation, context);
  }
}
