// Stand-in for the vendor platform's IDaemon: the background analysis of the open documents.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemon
  {
    /// <summary>Drops the results of the analysis, so that the documents are analysed again.</summary>
    void Invalidate(string reason);

    /// <summary>Drops the results of the analysis of the document, so that it is analysed again.</summary>
    void Invalidate(string reason, JetBrains.DocumentModel.IDocument document);

    /// <summary>Where the analysis of the document is (no analysis runs here, so it is idle).</summary>
    DaemonStateWithDescription StateWithDescription(JetBrains.DocumentModel.IDocument document) => new DaemonStateWithDescription(DaemonState.Idle, "");

    /// <summary>Tells of a document whose analysis went into another state.</summary>
    JetBrains.Collections.Viewable.ISignal<DaemonStateChangedEventArgs> DaemonStateChanged { get; }
  }
}
