using DPA.Core.Settings;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector
{
  /// <summary>The collector's settings in the IDE: whether large snapshots are written in their limited form (they are, unless the IDE's setting says otherwise).</summary>
  public class CollectorSettings : ICollectorSettings
  {
    public CollectorSettings(Lifetime lifetime, ISettingsStore settingsStore)
    {
      settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide)
        .GetValueProperty(lifetime, DpaSettings.CollectorLimitSnapshotSizeExpr)
        .Change.Advise_HasNew(lifetime, args => LimitSnapshotSizeProperty.Value = args.New);
    }

    public IViewableProperty<bool> LimitSnapshotSizeProperty { get; } = new ViewableProperty<bool>(true);

    public IReadonlyProperty<bool> LimitSnapshotSize => LimitSnapshotSizeProperty;
  }
}
