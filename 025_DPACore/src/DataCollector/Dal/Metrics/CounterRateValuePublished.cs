/*
 * Immutable record of one published rate reading for a meter's instrument, in which every field,
 * including the rate itself, is a string.
 */
namespace DPA.Core.DataCollector.Dal.Metrics
{
  public readonly record struct CounterRateValuePublished(
    string SessionId,
    string MeterName,
    string InstrumentName,
    string Unit,
    string Tags,
    string Rate
  );
} // namespace DPA.Core.DataCollector.Dal.Metrics
