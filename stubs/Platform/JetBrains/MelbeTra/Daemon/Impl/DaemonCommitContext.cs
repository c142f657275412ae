// Stand-in for the vendor platform's DaemonCommitContext: the highlightings that a stage of a daemon
// run commits.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  public class DaemonCommitContext
  {
    public DaemonCommitContext(IReadOnlyList<HighlightingInfo> highlightingsToAdd) { HighlightingsToAdd = highlightingsToAdd; }

    public IReadOnlyList<HighlightingInfo> HighlightingsToAdd { get; }
  }
}
