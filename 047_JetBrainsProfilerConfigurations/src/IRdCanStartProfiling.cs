using JetBrains.Annotations;
using JetBrains.Collections.Viewable;

namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Represents some RD interop related marker functionality.
  /// </summary>
  public interface IRdCanStartProfiling
  {
    /// <summary>
    /// Denotes whether user can start profiling.
    /// </summary>
    [NotNull]
    IViewableProperty<bool> CanStartProfiling { get; }
  }
}
