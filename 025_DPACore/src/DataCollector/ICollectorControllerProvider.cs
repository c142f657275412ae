using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector;

/// <summary>
/// Supplies the current collector controller; the property value can change, so subscribers should
/// react to updates.
/// </summary>
public interface ICollectorControllerProvider
{
  /// <summary>
  /// Gets a property containing the collector controller. Check whether the controller is okay to use by calling IsStopped.
  /// </summary>
  [NotNull]
  IReadonlyProperty<IAsyncCollectorController> CollectorController { get; }
}
