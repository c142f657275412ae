/*
 * Wraps another generator and forwards its Order unchanged, so the wrapped generator reports the
 * same order value. Failure messages name the inner generator's type and the operation, and are
 * both logged and recorded as problems.
 */
using System;
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators;

/// <summary>Catches generator exceptions, records them in <see cref="PlanContext.Problems"/> and ignores the operation.</summary>
internal class SafeActionGeneratorDecorator : IActionGenerator
{
  private static readonly ILogger ourLogger = LoggerProvider.Create<SafeActionGeneratorDecorator>();
  private readonly IActionGenerator myInner;

  public SafeActionGeneratorDecorator(IActionGenerator inner) => myInner = inner;

  public int Order => myInner.Order;

  public bool CanHandle(Operation operation, PlanContext context)
  {
    try
    {
      return myInner.CanHandle(operation, context);
    }
    catch (Exception ex)
    {
      var message = $"{myInner.GetType().Name} failed to match: {operation}";
      ourLogger.LogError(message, ex);
      context.Problems.Add(message, ex, operation);
      // Returning false leaves the operation to other generators.
      return false;
    }
  }

  public IEnumerable<PhasedAction> Plan(Operation operation, PlanContext context)
  {
    try
    {
      // The inner plan is copied into a list inside the try block. Iterator-based plans run only
      // when enumerated, so their exceptions surface here and are caught. Any actions produced
      // before the failure are discarded.
      return new List<PhasedAction>(myInner.Plan(operation, context));
    }
    catch (Exception ex)
    {
      var message = $"{myInner.GetType().Name} failed to plan: {operation}";
      ourLogger.LogError(message, ex);
      context.Problems.Add(message, ex, operation);
      return System.Array.Empty<PhasedAction>();
    }
  }
}
