// Stand-in for the vendor platform's FoldingHighlightingConsumer: takes the foldings of a document (each with its highlighter's id, its range and the text that stands for it folded), of default or higher priority.
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon.CodeFolding
{
  public class FoldingHighlightingConsumer
  {
    private readonly List<(string attributeId, DocumentRange range, string placeholder, bool higherPriority)> myFoldings = new List<(string, DocumentRange, string, bool)>();

    public IReadOnlyList<(string attributeId, DocumentRange range, string placeholder, bool higherPriority)> Foldings => myFoldings;

    public void AddDefaultPriorityFolding(string attributeId, DocumentRange range, string placeholder) => myFoldings.Add((attributeId, range, placeholder, false));

    public void AddHigherPriorityFolding(string attributeId, DocumentRange range, string placeholder) => myFoldings.Add((attributeId, range, placeholder, true));

    /// <summary>Folds a node that spans lines; false for one on a single line.</summary>
    public bool AddTreeNodeFolding(string attributeId, ITreeNode node, string placeholder)
    {
      var range = node.GetDocumentRange();
      if (!range.HasNewLine()) return false;
      AddDefaultPriorityFolding(attributeId, range, placeholder);
      return true;
    }
  }
}
