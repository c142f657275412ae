// Stand-in for the vendor platform's IDaemon: the analysis of the open documents.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface IDaemon
  {
    /// <summary>Analyses the document anew.</summary>
    void Invalidate(string reason, IDocument document);
  }
}
