using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.SolutionComponents
{
  /// <summary>
  /// When the monitoring starts, in the IDE's settings: it is on unless its start mode is off. The
  /// monitoring is part of the product here, so it is always available.
  /// </summary>
  [SolutionComponent]
  public class IsIdeMonitoringEnabledComponent : IIsIdeMonitoringEnabledComponent
  {
    private readonly IContextBoundSettingsStoreLive mySettings;
    private readonly ViewableProperty<MonitoringStartMode> myStartMode;

    public IsIdeMonitoringEnabledComponent(Lifetime lifetime, ISettingsStore settingsStore)
    {
      mySettings = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      myStartMode = new ViewableProperty<MonitoringStartMode>(mySettings.GetValue(MonitoringSettings.StartModeExpr));
      settingsStore.AdviseChange(lifetime, settingsStore.Schema.GetKey<MonitoringSettings>(), () => myStartMode.Value = mySettings.GetValue(MonitoringSettings.StartModeExpr));
      IsEnabled = myStartMode.Select(mode => mode != MonitoringStartMode.Off);
    }

    public IReadonlyProperty<bool> IsProductAvailable { get; } = new ViewableProperty<bool>(true);

    public IReadonlyProperty<bool> IsEnabled { get; }

    public IReadonlyProperty<MonitoringStartMode> StartMode => myStartMode;

    public void SetStartMode(MonitoringStartMode startMode) => mySettings.SetValue(MonitoringSettings.StartModeExpr, startMode);
  }
}
