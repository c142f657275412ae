// Stand-in for the vendor platform's SandBox: the node that holds a parsed piece of code in the
// context of a file (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public abstract class SandBox : ITreeNode
  {
    public abstract ITreeNode Parent { get; }
    public abstract ITreeNode FirstChild { get; }
    public abstract ITreeNode LastChild { get; }
    public abstract ITreeNode NextSibling { get; }
    public abstract ITreeNode PrevSibling { get; }
    public abstract PsiLanguageType Language { get; }
    public abstract string GetText();
    public abstract bool IsValid();
    public abstract DocumentRange GetDocumentRange();
    public abstract IPsiSourceFile GetSourceFile();
    public abstract NodeType NodeType { get; }
    public abstract IFile GetContainingFile();

    /// <summary>Makes the sandbox's code resolve in the context of the node.</summary>
    public abstract void SetContext(ITreeNode context, SandBoxContextType contextType);

    /// <summary>Makes the sandbox's code resolve in the context of the node, as code of its own.</summary>
    public void SetContext(ITreeNode context) => SetContext(context, SandBoxContextType.Normal);
  }
}
