// Stand-in for the vendor platform's OccurrenceType: what kind of place an occurrence is.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public enum OccurrenceType
  {
    Occurrence
  }
}
