using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.Util;

namespace JetBrains.DotTrace.Api.Viewer
{
  /// <summary>
  /// The performance profiler's snapshot viewer as the IDE reaches it: the snapshots it shows, opening
  /// one, and asking for (or dropping) an analysis of a snapshot by an AI service.
  /// </summary>
  public interface IDotTraceViewerApi
  {
    IListEvents<ISnapshotControllerApi> Snapshots { get; }
    void OpenSnapshot(FileSystemPath path, string name);
    void RequestAnalysis(FileSystemPath snapshotPath, string grazieUrl, IReadOnlyDictionary<string, string> grazieHeaders);
    void DiscardAnalysis(FileSystemPath snapshotPath);

    /// <summary>
    /// Whether the viewer can send a snapshot to an AI analysis of its own; one that cannot (as
    /// part 063's stand-in viewer) offers none.
    /// </summary>
    bool IsAiSnapshotAnalysisAvailable => false;

    void AnalyzeSnapshotWithAi(FileSystemPath snapshotPath) =>
      throw new System.NotSupportedException("This viewer has no AI analysis of snapshots");
  }
}
