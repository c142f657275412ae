/*
 * Immutable record of one published histogram reading, holding its quantiles as a single string.
 */
namespace DPA.Core.DataCollector.Dal.Metrics
{
  public readonly record struct HistogramValuePublished(
    string SessionId,
    string MeterName,
    string InstrumentName,
    string Unit,
    string Tags,
    string Quantiles
  );
} // namespace DPA.Core.DataCollector.Dal.Metrics
