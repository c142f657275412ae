// Stand-in for the vendor platform's IRangeMarker: a range of a document kept as the document changes.
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public interface IRangeMarker
  {
    bool IsValid { get; }
    TextRange Range { get; }
    DocumentRange DocumentRange { get; }
  }
}
