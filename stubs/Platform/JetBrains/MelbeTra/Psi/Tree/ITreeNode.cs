// Stand-in for the vendor platform's ITreeNode: a node of a file's syntax tree, with its place in
// the tree, its text and its range in the document.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface ITreeNode
  {
    ITreeNode Parent { get; }
    ITreeNode FirstChild { get; }
    ITreeNode LastChild { get; }
    ITreeNode NextSibling { get; }
    ITreeNode PrevSibling { get; }
    PsiLanguageType Language { get; }
    string GetText();
    bool IsValid();
    DocumentRange GetDocumentRange();
    IPsiSourceFile GetSourceFile();
    NodeType NodeType { get; }
    IFile GetContainingFile();
    int GetTextLength() => GetText().Length;
  }
}
