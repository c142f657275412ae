// Stand-in for the vendor platform's HighlightingsConsumer: collects the caret's context
// highlightings, each an attribute id on a range of a document.
using System.Collections.Generic;
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Daemon.CaretDependentFeatures
{
  public sealed class HighlightingsConsumer
  {
    public List<(string AttributeId, DocumentRange Range)> Highlightings { get; } = new();

    public void ConsumeHighlighting(string attributeId, DocumentRange range) => Highlightings.Add((attributeId, range));
  }
}
