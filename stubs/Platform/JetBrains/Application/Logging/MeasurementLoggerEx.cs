// Stand-in for the vendor platform's logging of measurements (values that performance tests read
// from the log).
using JetBrains.Util;

namespace JetBrains.Application.Logging
{
  public static class MeasurementLoggerEx
  {
    public static void LogMeasurement(this ILogger logger, string name, long value, MetricUnit unit) => logger.Info($"Measurement {name} = {value} {unit}");
  }
}
