/*
 * Represents one open snapshot to viewer code, carrying its file path and filters controller and
 * forwarding close and tab-selection requests to delegates supplied by the tab's owner.
 */
using System;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.Util;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.Snapshot {
  public class SnapshotController : ISnapshotControllerApi {
    private readonly Action myCloseSnapshotTab;
    private readonly Action mySelectTab;
    private readonly IFiltersControllerApi myFiltersController;
    private readonly FileSystemPath myPath;

    /// <summary>
    /// Arguments are stored unchecked; a null delegate fails only when the method that invokes it
    /// is called.
    /// </summary>
    public SnapshotController(Action closeSnapshot, Action selectTab, IFiltersControllerApi filtersController,
      FileSystemPath path) {
      myCloseSnapshotTab = closeSnapshot;
      mySelectTab = selectTab;
      myFiltersController = filtersController;
      myPath = path;
    }

    public FileSystemPath SnapshotPath { get { return myPath; } }
    public IFiltersControllerApi Filters { get { return myFiltersController; } }

    public void CloseSnapshot() {
      myCloseSnapshotTab();
    }

    public void SelectTab() {
      mySelectTab();
    }
  }
}
