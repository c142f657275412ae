// Stand-in for the vendor platform's TreeElement: a node of a syntax tree that holds its children (or, as a leaf, its text); its range in the document follows from the text before it in its file.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree
{
  public class TreeElement : ITreeNode
  {
    private List<TreeElement> myChildren = new List<TreeElement>();
    private readonly string myText;
    private TreeElement myParent;

    public TreeElement(NodeType nodeType, PsiLanguageType language, string text = null)
    {
      NodeType = nodeType;
      Language = language;
      myText = text;
    }

    public NodeType NodeType { get; }
    public PsiLanguageType Language { get; }
    public ITreeNode Parent => myParent;
    public ITreeNode FirstChild => myChildren.FirstOrDefault();
    public ITreeNode LastChild => myChildren.LastOrDefault();
    public ITreeNode NextSibling => Sibling(1);
    public ITreeNode PrevSibling => Sibling(-1);

    public T AppendChild<T>(T child) where T : TreeElement
    {
      child.myParent = this;
      myChildren.Add(child);
      return child;
    }

    private ITreeNode Sibling(int step)
    {
      if (myParent == null) return null;
      var index = myParent.myChildren.IndexOf(this) + step;
      return index >= 0 && index < myParent.myChildren.Count ? myParent.myChildren[index] : null;
    }

    public string GetText()
    {
      if (myChildren.Count == 0) return myText ?? "";
      var builder = new StringBuilder();
      foreach (var child in myChildren) builder.Append(child.GetText());
      return builder.ToString();
    }

    public int GetTextLength() => GetText().Length;

    /// <summary>The offset of the node from the start of its root.</summary>
    public int GetTreeStartOffset()
    {
      var offset = 0;
      for (var node = this; node.myParent != null; node = node.myParent)
        foreach (var sibling in node.myParent.myChildren.TakeWhile(c => c != node))
          offset += sibling.GetTextLength();
      return offset;
    }

    public virtual bool IsValid() => GetContainingFile() is { } file ? file.IsValid() : true;

    public virtual IFile GetContainingFile()
    {
      for (ITreeNode node = this; node != null; node = node.Parent)
        if (node is IFile file) return file;
      return null;
    }

    public virtual IPsiSourceFile GetSourceFile() => GetContainingFile() is { } file && file != this ? file.GetSourceFile() : null;

    public DocumentRange GetDocumentRange()
    {
      var document = GetSourceFile()?.Document;
      if (document == null) return DocumentRange.InvalidRange;
      var start = GetTreeStartOffset();
      return new DocumentRange(document, new TextRange(start, start + GetTextLength()));
    }

    /// <summary>Puts the new child (out of any tree) in the place of the old one.</summary>
    public void ReplaceChild(TreeElement oldChild, TreeElement newChild)
    {
      var index = myChildren.IndexOf(oldChild);
      if (index < 0) throw new System.ArgumentException("Not a child of this node", nameof(oldChild));
      oldChild.myParent = null;
      newChild.myParent = this;
      myChildren[index] = newChild;
    }

    /// <summary>A copy of the node with copies of its children, out of any tree.</summary>
    public virtual TreeElement Copy()
    {
      var copy = (TreeElement)MemberwiseClone();
      copy.myParent = null;
      copy.myChildren = new List<TreeElement>();
      foreach (var child in myChildren) copy.AppendChild(child.Copy());
      return copy;
    }

    public override string ToString() => NodeType + ": " + GetText();
  }
}
