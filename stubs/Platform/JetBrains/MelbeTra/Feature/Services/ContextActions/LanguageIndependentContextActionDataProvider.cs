// Stand-in for the vendor platform's LanguageIndependentContextActionDataProvider: what a context
// action of any language sees of an editor: its document, the document's source file and tree, the
// selection (the caret's), and the node of a kind at the selection.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.ContextActions
{
  public class LanguageIndependentContextActionDataProvider : IContextActionDataProvider
  {
    public LanguageIndependentContextActionDataProvider(ISolution solution, ITextControl textControl)
    {
      Solution = solution;
      Document = textControl.Document;
      SourceFile = Document.GetPsiSourceFile(solution);
      PsiFile = SourceFile?.GetPrimaryPsiFile();
      // The stand-in editor keeps no selection: the caret's empty range.
      var caret = textControl.Caret.Offset();
      DocumentSelection = new DocumentRange(Document, new JetBrains.Util.TextRange(caret, caret));
    }

    public ISolution Solution { get; }
    public IPsiSourceFile SourceFile { get; }
    public IFile PsiFile { get; }
    public IDocument Document { get; }
    public DocumentRange DocumentSelection { get; }

    public T GetSelectedElement<T>(bool allowMultiple, bool strictSelection) where T : class, ITreeNode
    {
      var range = PsiFile?.Translate(DocumentSelection);
      var node = range == null ? null : PsiFile.FindTokenAt(range.Value.StartOffset)?.GetContainingNode<T>(_ => true, true);
      if (node == null || !strictSelection) return node;
      var nodeRange = node.GetDocumentRange().TextRange;
      return nodeRange.Contains(DocumentSelection.TextRange) ? node : null;
    }
  }
}
