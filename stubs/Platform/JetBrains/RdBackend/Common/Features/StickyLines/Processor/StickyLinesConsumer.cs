// Stand-in for the vendor platform's StickyLinesConsumer: takes the regions of a document whose first line stays pinned at the editor's top while the rest scrolls.
using System.Collections.Generic;
using JetBrains.DocumentModel;

namespace JetBrains.RdBackend.Common.Features.StickyLines.Processor
{
  public class StickyLinesConsumer
  {
    private readonly List<(DocumentRange range, string kind)> myRegions = new List<(DocumentRange, string)>();

    public void AddStickyScrollRegion(DocumentRange range, string kind = null) => myRegions.Add((range, kind));

    public IReadOnlyList<(DocumentRange range, string kind)> Regions => myRegions;
  }
}
