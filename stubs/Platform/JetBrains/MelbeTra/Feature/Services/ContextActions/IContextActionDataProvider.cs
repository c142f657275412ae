// Stand-in for the vendor platform's IContextActionDataProvider: what a context action sees of the
// caret: the solution, the file and its document, the selection and the tree node under it.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.ContextActions
{
  public interface IContextActionDataProvider
  {
    ISolution Solution { get; }
    IPsiSourceFile SourceFile { get; }
    /// <summary>The tree of the file at the caret.</summary>
    IFile PsiFile { get; }
    IDocument Document { get; }
    DocumentRange DocumentSelection { get; }

    /// <summary>The innermost node of the type at the selection; null when there is none.</summary>
    T GetSelectedElement<T>(bool allowMultiple, bool strictSelection) where T : class, ITreeNode;
  }
}
