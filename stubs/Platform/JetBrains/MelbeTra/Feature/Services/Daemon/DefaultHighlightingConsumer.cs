// Stand-in for the vendor platform's DefaultHighlightingConsumer: keeps the highlightings that a
// stage finds, each with its range (its own unless given).
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public class DefaultHighlightingConsumer : IHighlightingConsumer
  {
    private readonly List<HighlightingInfo> myHighlightings = new List<HighlightingInfo>();

    public DefaultHighlightingConsumer(IPsiSourceFile sourceFile) { SourceFile = sourceFile; }

    public IPsiSourceFile SourceFile { get; }
    public IReadOnlyList<HighlightingInfo> Highlightings => myHighlightings;
    public IReadOnlyList<HighlightingInfo> CollectHighlightings() => myHighlightings;

    public void AddHighlighting(IHighlighting highlighting) => AddHighlighting(highlighting, highlighting.CalculateRange());

    public void AddHighlighting(IHighlighting highlighting, DocumentRange range) => myHighlightings.Add(new HighlightingInfo(range, highlighting));

    public void ConsumeHighlighting(HighlightingInfo info) => myHighlightings.Add(info);
  }
}
