/*
 * Mirrors the solution's counter session settings into a property owned by this service, so
 * readers of IMonitoringSettingsService see each value the IDE sends.
 */
using DPA.Monitoring.Counters;
using DPA.Monitoring.Services;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Protocol.Backend.Monitoring
{
  /// <summary>The counters and metrics settings of the monitoring, as the IDE sends them through the solution.</summary>
  public class BackendMonitoringSettingsService : IMonitoringSettingsService
  {
    public BackendMonitoringSettingsService(DpaProtocolSolution solution, Lifetime lifetime)
    {
      var settings = new Property<CounterProtocolSessionSettings>(lifetime, nameof(CounterProtocolSessionSettings));
      // Each new value from the solution replaces the copy, for as long as lifetime lasts.
      solution.CounterProtocolSessionSettings.Advise(lifetime, value => settings.Value = value);
      CounterProtocolSessionSettings = settings;
    }

    public IProperty<CounterProtocolSessionSettings> CounterProtocolSessionSettings { get; }
  }
}
