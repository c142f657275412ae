// Stand-in for the vendor platform's OccurrenceKindClassificationAxis: the axes along which usages are
// classified.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public enum OccurrenceKindClassificationAxis
  {
    Semantic
  }
}
