// Stand-in for the vendor platform's IRiderMarkupModelAdapter: joins the markup of a backend
// document to the document's markup model of the protocol, with the extensions of that model.
using JetBrains.DocumentModel;
using JetBrains.Rd.Base;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon
{
  public interface IRiderMarkupModelAdapter
  {
    IDocument Document { get; }
    IDocumentMarkup DocumentMarkup { get; }
    T GetExtension<T>(Key<T> key) where T : RdBindableBase, new();
    IHighlighter GetHighlighter(long id);
  }
}
