/*
 * Immutable record of one published gauge reading, holding the instrument's last value as a
 * string.
 */
namespace DPA.Core.DataCollector.Dal.Metrics
{
  public readonly record struct GaugeValuePublished(
    string SessionId,
    string MeterName,
    string InstrumentName,
    string Unit,
    string Tags,
    string LastValue
  );
} // namespace DPA.Core.DataCollector.Dal.Metrics
