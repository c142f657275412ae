// Stand-in for the vendor platform's DocumentModelDataConstants: the document data of a data context.
using JetBrains.Application.DataContext;

namespace JetBrains.DocumentModel.DataContext
{
  public static class DocumentModelDataConstants
  {
    public static readonly DataConstant<DocumentEditorContext> EDITOR_CONTEXT = new DataConstant<DocumentEditorContext>("EDITOR_CONTEXT");
    public static readonly DataConstant<IDocument> DOCUMENT = new DataConstant<IDocument>("DOCUMENT");
  }
}
