// Stand-in for the vendor platform's IPsiDocumentRangeView: a range of a document with the syntax
// trees that cover it.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public interface IPsiDocumentRangeView
  {
    DocumentRange DocumentRange { get; }
  }
}
