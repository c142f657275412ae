// Stand-in for the vendor platform's DaemonStageResult: the highlightings a stage found.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public class DaemonStageResult
  {
    public DaemonStageResult(IReadOnlyList<HighlightingInfo> highlightings) { Highlightings = highlightings; }

    public IReadOnlyList<HighlightingInfo> Highlightings { get; }
  }
}
