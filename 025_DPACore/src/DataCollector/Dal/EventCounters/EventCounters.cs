namespace DPA.Core.DataCollector.Dal.EventCounters
{
  /// <summary>An event counter that sums (a rate): what it added over its interval.</summary>
  public readonly record struct SumEventCounter(string ProviderName, string Name, string DisplayName, double Increment);

  /// <summary>An event counter that averages: its mean over its interval.</summary>
  public readonly record struct MeanEventCounter(string ProviderName, string Name, string DisplayName, double Mean);
}
