// Stand-in for the vendor platform's VisibleDocumentDaemonProcess: the analysis of a document that an
// editor shows, whose results go to the document's markup.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  public class VisibleDocumentDaemonProcess : DaemonProcessBase
  {
    public VisibleDocumentDaemonProcess(ISolution solution, IDocument document, IPsiSourceFile sourceFile, IDocumentMarkup documentMarkup)
      : base(solution, document, sourceFile)
    {
      DocumentMarkup = documentMarkup;
    }

    public IDocumentMarkup DocumentMarkup { get; }
  }
}
