using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector;

/// <summary>
/// Provides access to collector settings and policies for data collection
/// </summary>
public interface ICollectorSettings
{
  /// <summary>
  /// Indicates whether snapshot size should be limited
  /// </summary>
  IReadonlyProperty<bool> LimitSnapshotSize { get; }
}
