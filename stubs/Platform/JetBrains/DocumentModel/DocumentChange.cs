// Stand-in for the vendor platform's DocumentChange: a change of a document (which a document's
// change event tells of, and which may be an input of a build).
namespace JetBrains.DocumentModel
{
  public sealed class DocumentChange
  {
    public DocumentChange(IDocument document) { Document = document; }

    public IDocument Document { get; }
  }
}
