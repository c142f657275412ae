// MelbeTra disable InconsistentNaming
#pragma warning disable 1591

namespace JetBrains.DotTrace.Ide.Core.Common.Helpers.Actions
{
  /// <summary>
  /// Holds display strings as public const fields, whose values are compiled into each referencing
  /// assembly, so editing one needs those assemblies rebuilt.
  /// </summary>
  public class DotTraceActionText
  {
    public const string ShowSnapshotList = "Performance Profiler";
    /// <summary>
    /// The ampersand is part of the string value and is shown literally wherever the text isn't
    /// read as an access-key marker.
    /// </summary>
    public const string ShowSnapshotListFromProfile = "Show dotTrace &Performance Profiler";
    public const string OpenInViewer = "Open in standalone dotTrace";
    public const string OpenTimelineSnapshot = "Open Snapshot...";
    public const string ReprocessTimelineSnapshot = "Reprocess Snapshot...";
    public const string OpenInVS = "Open in Visual Studio";
    public const string SaveSnapshot = "Save To...";
    public const string ShowInExplorer = "Show in Explorer";
  }
}
