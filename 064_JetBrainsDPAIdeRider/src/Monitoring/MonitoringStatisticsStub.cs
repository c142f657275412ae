/*
 * Declares a class whose only member is a static logger for its own type.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Ide.Rider.Monitoring {
  [UsedImplicitly]
  public class MonitoringStatisticsStub {
    private static readonly ILogger ourLogger = Logger.GetLogger<MonitoringStatisticsStub>();
  }
}
