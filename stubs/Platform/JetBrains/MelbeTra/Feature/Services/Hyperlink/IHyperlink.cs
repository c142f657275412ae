// Stand-in for the vendor platform's IHyperlink: a range of a document that leads somewhere when clicked.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.Hyperlink
{
  public interface IHyperlink
  {
    DocumentRange GetDocumentRange();
  }
}
