// Stand-in for the vendor platform's IHighlightingConsumer: takes the highlightings that a stage
// finds.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IHighlightingConsumer
  {
    void AddHighlighting(IHighlighting highlighting);
    void AddHighlighting(IHighlighting highlighting, DocumentRange range);
    void ConsumeHighlighting(HighlightingInfo info) => AddHighlighting(info.Highlighting, info.Range);

    /// <summary>The highlightings consumed so far.</summary>
    System.Collections.Generic.IReadOnlyList<HighlightingInfo> CollectHighlightings();
  }
}
