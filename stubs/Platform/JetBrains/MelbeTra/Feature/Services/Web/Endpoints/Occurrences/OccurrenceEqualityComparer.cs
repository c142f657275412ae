// Stand-in for the vendor platform's OccurrenceEqualityComparer: occurrences that point at the same place.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;

namespace JetBrains.MelbeTra.Feature.Services.Web.Endpoints.Occurrences
{
  public sealed class OccurrenceEqualityComparer : IEqualityComparer<IOccurrence>
  {
    public static readonly OccurrenceEqualityComparer Instance = new OccurrenceEqualityComparer();

    /// <summary>Two occurrences are one when they lie at the same range of the same project element.</summary>
    public bool Equals(IOccurrence x, IOccurrence y)
    {
      if (ReferenceEquals(x, y)) return true;
      if (x == null || y == null) return false;
      return Equals(x.GetProjectModelElementEnvoy()?.GetValidProjectElement(), y.GetProjectModelElementEnvoy()?.GetValidProjectElement())
             && x.GetTextRange() == y.GetTextRange();
    }

    public int GetHashCode(IOccurrence obj) => obj.GetTextRange().GetHashCode();
  }
}
