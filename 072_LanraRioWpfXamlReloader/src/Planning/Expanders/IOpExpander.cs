using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Planning.Operations;

namespace LanraRio.Wpf.XamlReloader.Planning.Expanders;

/// <summary>
/// Non-generic form, so expanders for different operation types can share one collection sorted by
/// Order.
/// </summary>
public interface IOpExpander {
  /// <summary>Ordering helper – lower value runs earlier.</summary>
  int Order { get; }

  /// <summary>Can this expander break the supplied operation?</summary>
  bool CanHandle(Operation operation, PlanContext context);

  /// <summary>Expander can break the supplied operation into one or more operations that need to be performed.</summary>
  IEnumerable<Operation> Expand(Operation operation, PlanContext context);
}

/// <summary>
///   Expander that can break a specific type of operation into one or more operations that need to be performed to
///   satisfy that operation.
/// </summary>
public interface IOpExpander<in TOperation> : IOpExpander
  where TOperation : Operation {
  /// <summary>Can this expander break the supplied operation?</summary>
  bool CanHandle(TOperation operation, PlanContext context);

  /// <summary>Expander can break the supplied operation into one or more operations that need to be performed.</summary>
  IEnumerable<Operation> Expand(TOperation operation, PlanContext context);
}
