// Stand-in for the vendor platform's IOccurrenceProvider: turns results of a search into occurrences.
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi.Search;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IOccurrenceProvider
  {
    /// <summary>The occurrence of a search's result, or null when the result is not of this provider's kind.</summary>
    [CanBeNull] IOccurrence MakeOccurrence(FindResult findResult);
  }
}
