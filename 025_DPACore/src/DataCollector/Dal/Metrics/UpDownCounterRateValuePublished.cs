namespace DPA.Core.DataCollector.Dal.Metrics
{
  /// <summary>An up-down counter's change over the interval, as text, with its meter, instrument, unit and tags.</summary>
  public readonly record struct UpDownCounterRateValuePublished(
    string SessionId,
    string MeterName,
    string InstrumentName,
    string Unit,
    string Tags,
    string Rate,
    string Value
  );
}
