/*
 * Turns a XAML diff into an ordered list of reload actions. Generate builds operations from the
 * diff and the previous and next models. Each operation is recursively expanded by the first
 * matching expander. The first matching generator then turns every operation into phased actions,
 * and operations with no generator add nothing. All actions are sorted by phase order. Collection
 * order of expanders and generators decides which one handles an operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Comparison;
using LanraRio.Wpf.XamlReloader.Execution.Actions;
using LanraRio.Wpf.XamlReloader.Planning.Expanders;
using LanraRio.Wpf.XamlReloader.Planning.Generators;
using LanraRio.Wpf.XamlReloader.Planning.Operations;
using LanraRio.Wpf.XamlReloader.Telemetry;

namespace LanraRio.Wpf.XamlReloader.Planning
{
  internal class ReloadPlanner
  {
    private static readonly ILogger ourLogger = LoggerProvider.Create<ReloadPlanner>();

    private readonly ICollection<IOpExpander> myExpanders;
    private readonly ICollection<IActionGenerator> myGenerators;

    public ReloadPlanner(ICollection<IOpExpander> expanders, ICollection<IActionGenerator> generators)
    {
      myExpanders = expanders;
      myGenerators = generators;
    }

    public ReloadPlan Generate(XamlDiff diff, PlanContext context)
    {
      // An empty diff returns an empty plan without building any operations.
      if (diff.Edits.Count == 0)
      {
        ourLogger.LogDebug("No changes to plan");
        return new ReloadPlan(Array.Empty<IReloadAction>());
      }

      var operationGenerator = new OperationGenerator();

      // The first ToArray finishes all expansion before any generator plans. OrderBy is stable, so
      // actions with equal Order keep their generation order.
      return new ReloadPlan(operationGenerator.Create(diff, context.PrevModel, context.NextModel)
        .SelectMany(operation => Expand(operation, context))
        .ToArray()
        .SelectMany(operation => FindGenerator(operation, context)?.Plan(operation, context) ?? Array.Empty<PhasedAction>())
        .ToArray()
        .OrderBy(phased => phased.Order)
        .Select(phased => phased.Action)
        .ToArray());
    }

    private IEnumerable<Operation> Expand(Operation operation, PlanContext context)
    {
      // Depth-first order with the parent first: if A expands to B and C, and B expands to D, the
      // result is A, B, D, C.
      yield return operation;

      var expander = FindExpander(operation, context);
      if (expander == null)
        yield break;

      foreach (var op in expander.Expand(operation, context))
      foreach (var nested in Expand(op, context))
        yield return nested;
    }

    [CanBeNull]
    private IOpExpander FindExpander(Operation operation, PlanContext context)
    {
      var expander = myExpanders.FirstOrDefault(candidate => candidate.CanHandle(operation, context));
      if (expander != null)
        ourLogger.LogDebug($"Expanding via {expander.GetType().Name}: {operation}");
      return expander;
    }

    [CanBeNull]
    private IActionGenerator FindGenerator(Operation operation, PlanContext context)
    {
      var generator = myGenerators.FirstOrDefault(candidate => candidate.CanHandle(operation, context));
      if (generator != null)
        return generator;

      ourLogger.LogDebug($"No generator, skipping: {operation}");
      return null;
    }
  }
}
