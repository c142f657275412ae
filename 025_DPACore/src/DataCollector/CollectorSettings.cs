using JetBrains.Collections.Viewable;

namespace DPA.Core.DataCollector
{
  /// <summary>The collector's settings in the IDE: whether large snapshots are written in their limited form (they are, unless the IDE says otherwise).</summary>
  public class CollectorSettings : ICollectorSettings
  {
    public IViewableProperty<bool> LimitSnapshotSizeProperty { get; } = new ViewableProperty<bool>(true);

    public IReadonlyProperty<bool> LimitSnapshotSize => LimitSnapshotSizeProperty;
  }
}
