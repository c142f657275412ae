// Stand-in for the vendor platform's DocumentEditorContext: the place of a document where the editor's caret is.

namespace JetBrains.DocumentModel.DataContext
{
  public class DocumentEditorContext
  {
    public DocumentEditorContext(DocumentOffset caretOffset) { CaretOffset = caretOffset; }

    public DocumentOffset CaretOffset { get; }
  }
}
