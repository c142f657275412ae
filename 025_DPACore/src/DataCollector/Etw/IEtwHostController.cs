using JetBrains.Annotations;
using JetBrains.Collections.Viewable;

namespace DPA.Core.DataCollector.Etw;

/// <summary>
/// Interface for managing ETW host lifecycle within a profiler scope
/// </summary>
public interface IEtwHostController: IHostController
{
  /// <summary>
  /// Gets the property containing the current ETW host instance
  /// </summary>
  [NotNull]
  IReadonlyProperty<IEtwCollectorHost> Host { get; }
}
