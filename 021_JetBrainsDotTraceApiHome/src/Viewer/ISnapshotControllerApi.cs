using JetBrains.Util;

namespace JetBrains.DotTrace.Api.Viewer
{
  /// <summary>A snapshot the viewer shows: its file, its tab and its filters.</summary>
  public interface ISnapshotControllerApi
  {
    FileSystemPath SnapshotPath { get; }
    IFiltersControllerApi Filters { get; }
    void CloseSnapshot();
    void SelectTab();
  }
}
