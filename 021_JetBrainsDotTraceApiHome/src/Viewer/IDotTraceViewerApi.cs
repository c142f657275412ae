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
  }
}
