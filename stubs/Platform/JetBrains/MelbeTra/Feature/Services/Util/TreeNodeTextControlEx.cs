// Stand-in for the vendor platform's helper from a node to the editor that shows its file.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.Util
{
  public static class TreeNodeTextControlEx
  {
    /// <summary>The editor of the node's document (the stand-in's nodes are of no editor's).</summary>
    public static ITextControl GetTextControl(this ITreeNode node) => null;
  }
}
