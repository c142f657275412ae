/*
 * Stands in for the viewer API where no viewer is available: it exposes a named snapshot list that
 * starts empty, answers each open request with a message box run on the dispatcher, and accepts
 * analysis requests and discards without acting on them.
 */
using System.Collections.Generic;
using DPA.Core.Resources;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.DPA.Ide.Core.FrontendControllerScope;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;

namespace JetBrains.DPA.Ide.Core.DpaSolutionScope
{
  [UsedImplicitly]
  public class DotTraceViewerApiStub : IDotTraceViewerApi
  {
    private readonly INotificationsPublisher myNotificationsPublisher;
    private readonly IThreading myThreading;

    public DotTraceViewerApiStub(INotificationsPublisher notificationsPublisher, IThreading threading)
    {
      myNotificationsPublisher = notificationsPublisher;
      myThreading = threading;
      // Nothing in this class adds to the list, so subscribers see no snapshots.
      Snapshots = new ListEvents<ISnapshotControllerApi>("Snapshots");
    }

    #region IDotTraceViewerApi implementation

    public IListEvents<ISnapshotControllerApi> Snapshots { get; }

    public void OpenSnapshot(FileSystemPath path, string name)
    {
      // Invoke runs the message box on the dispatcher thread, whatever thread calls OpenSnapshot;
      // path and name go unused.
      myThreading.Dispatcher.Invoke(nameof(DotTraceViewerApiStub), () =>
      {
        // The viewer is not available here; show a message so that users know
        // they don't need to unblock anything.
        myNotificationsPublisher.ShowMessageBox(Strings.DotTraceApi_UnavailableTitle,
                                                Strings.DotTraceApi_UnavailableMessage);
      });
    }
    
    /// <summary>
    /// Returns at once with no result or error, ignoring the path, URL and headers.
    /// </summary>
    public void RequestAnalysis(FileSystemPath snapshotPath, string grazieUrl, IReadOnlyDictionary<string, string> grazieHeaders)
    {
    }

    /// <summary>
    /// Also a no-op.
    /// </summary>
    public void DiscardAnalysis(FileSystemPath snapshotPath)
    {
    }

    #endregion
  }
}
