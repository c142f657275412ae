// Stand-in for the vendor platform's OccurrenceMergeContext: occurrences of equal contexts merge into one row.

namespace JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation
{
  public sealed class OccurrenceMergeContext
  {
    public OccurrenceMergeContext(object context) { Context = context; }

    public object Context { get; }

    public override bool Equals(object obj) => obj is OccurrenceMergeContext other && Equals(Context, other.Context);
    public override int GetHashCode() => Context?.GetHashCode() ?? 0;
  }
}
