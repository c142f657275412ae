// Stand-in for the vendor platform's DocumentRangeFormatTask: a range of a document to format, and how far.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.CodeStyle;

namespace JetBrains.MelbeTra.Psi.Format
{
  public class DocumentRangeFormatTask
  {
    public DocumentRangeFormatTask(DocumentRange range, CodeFormatProfile profile) { Range = range; Profile = profile; }
    public DocumentRange Range { get; }
    public CodeFormatProfile Profile { get; }
  }
}
