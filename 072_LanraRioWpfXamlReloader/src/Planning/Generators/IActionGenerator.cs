using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Planning.Operations;

namespace LanraRio.Wpf.XamlReloader.Planning.Generators;

/// <summary>
/// Non-generic form, so generators for different operation types can be kept in one list and sorted
/// by Order.
/// </summary>
public interface IActionGenerator {
  /// <summary>Ordering helper – lower value runs earlier.</summary>
  int Order { get; }

  /// <summary>Is the generator able to handle this operation?</summary>
  bool CanHandle(Operation operation, PlanContext context);

  /// <summary>Generates a list of actions that will perform this operation.</summary>
  IEnumerable<PhasedAction> Plan(Operation operation, PlanContext context);
}

/// <summary>
/// Typed variant; the operation parameter is contravariant, so a generator for a base operation
/// type also fits a derived one.
/// </summary>
public interface IActionGenerator<in TOperation> : IActionGenerator
  where TOperation : Operation {
  /// <summary>Is the generator able to handle this operation?</summary>
  bool CanHandle(TOperation operation, PlanContext context);

  /// <summary>Generates a list of actions that will perform this operation.</summary>
  IEnumerable<PhasedAction> Plan(TOperation operation, PlanContext context);
}
