// Stand-in for the vendor platform's MetricUnit: the unit of a logged measurement.
namespace JetBrains.Application.Logging
{
  public enum MetricUnit
  {
    Milliseconds,
    Bytes,
    Count
  }
}
