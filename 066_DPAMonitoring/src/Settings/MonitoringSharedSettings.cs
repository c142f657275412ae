/*
 * Exposes monitoring settings to the rest of the solution as properties. StartMode is bound
 * directly to the stored setting in the solution's context. The other three properties are
 * projections of the settings service's CounterProtocolSessionSettings, each derived through
 * Select under its own name.
 */
using System.Linq;
using DPA.Core.DataCollector;
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Model;

namespace DPA.Monitoring.Settings
{
  [SolutionComponent]
  public class MonitoringSharedSettings: DPA.Core.Settings.IMonitoringSharedSettings
  {
    public IProperty<MonitoringStartMode> StartMode { get; }
    public IProperty<int> RefreshInterval { get; }
    public IProperty<MetricsProviderInfo> MetricsProviderInfo { get; }
    public IProperty<CountersProviderInfo[]> EventCountersProviders { get; }

    public MonitoringSharedSettings(Lifetime lifetime, ISolution solution, 
      ISettingsStore settingsStore, IMonitoringSettingsService monitoringSettingService, JetBrains.Application.Threading.IShellLocks locks)
    {
      // The live binding lasts for the component's lifetime, so StartMode follows later edits.
      // Change notifications are delivered through the primary apartment of the shell locks.
      var mySettingsStore = settingsStore.BindToContextLive(lifetime, ContextRange.Custom(solution.ToDataContext(), solution.ToDataContext()));
      StartMode = mySettingsStore.GetValueProperty2<MonitoringSettings, MonitoringStartMode>(lifetime,
        MonitoringSettings.StartModeExpr, ApartmentForNotifications.Primary(locks));

      RefreshInterval = monitoringSettingService.CounterProtocolSessionSettings.Select("RefreshInterval",
        (settings) => settings.RefreshInterval);

      MetricsProviderInfo = monitoringSettingService.CounterProtocolSessionSettings.Select("MetricsProviderInfo",
        settings =>
        {
          // Builds the metric arguments from the session's metric list and pairs them with the
          // session's time series and histogram limits.
          var metricCollection = new MetricCollection(settings.Metrics);
          return new MetricsProviderInfo(metricCollection.MetricsArgs, settings.MaxTimeSeries, settings.MaxHistograms);
        });

      // The session settings are passed whole to CounterProducerConfiguration, and its providers
      // are copied into an array for the property.
      EventCountersProviders = monitoringSettingService.CounterProtocolSessionSettings.Select("EventCountersProviders",
        settings => { return new CounterProducerConfiguration(settings).CounterProviders.ToArray(); });
    }
  }
}
