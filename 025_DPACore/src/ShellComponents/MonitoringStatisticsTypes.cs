namespace DPA.Core.ShellComponents
{
  /// <summary>The activity id that joins the usage events of one monitoring session.</summary>
  public readonly record struct StatisticsSessionId(int ActivityId);
}
