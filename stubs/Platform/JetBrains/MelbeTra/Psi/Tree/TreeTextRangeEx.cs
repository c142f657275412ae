// Stand-in for the vendor platform's helpers of nodes' ranges in their tree's text and of walking a
// tree by its tokens and ancestors.
using System.Collections.Generic;
using System.Linq;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Resolve;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public static class TreeTextRangeEx
  {
    /// <summary>The node's range in its tree's text.</summary>
    public static TreeTextRange GetTreeTextRange(this ITreeNode node)
    {
      var start = node.GetTreeStartOffset();
      return new TreeTextRange(start, start + node.GetTextLength());
    }

    /// <summary>The range of the reference's node in its tree's text.</summary>
    public static TreeTextRange GetTreeTextRange(this IReference reference) => reference.GetTreeNode().GetTreeTextRange();

    /// <summary>The offset of the file's text at a document offset, or an invalid offset outside the file.</summary>
    public static TreeOffset Translate(this IFile file, DocumentOffset offset)
    {
      var range = file.GetDocumentRange();
      return range.IsValid() && range.TextRange.StartOffset <= offset.Offset && offset.Offset <= range.TextRange.EndOffset ? new TreeOffset(offset.Offset - range.StartOffset.Offset) : new TreeOffset(-1);
    }

    /// <summary>The range of the file's text at a document range; invalid where it lies outside the file.</summary>
    public static TreeTextRange Translate(this IFile file, DocumentRange range) =>
      new TreeTextRange(file.Translate(range.StartOffset), file.Translate(range.EndOffset));

    /// <summary>The token of the node's file at an offset of the file's text, or null.</summary>
    public static ITreeNode FindTokenAt(this ITreeNode node, TreeOffset offset) => (node as IFile ?? node.GetContainingFile())?.FindTokenAt(offset);

    /// <summary>The nodes of the subtree whose range holds the range, the innermost first.</summary>
    public static IEnumerable<ITreeNode> FindContainingNodesAt(this ITreeNode node, TreeTextRange range)
    {
      var found = new List<ITreeNode>();
      for (var current = node; current != null;)
      {
        if (!current.GetTreeTextRange().Contains(range)) break;
        found.Add(current);
        current = current.Children().FirstOrDefault(child => child.GetTreeTextRange().Contains(range));
      }

      found.Reverse();
      return found;
    }

    /// <summary>The tokens after the token, in document order.</summary>
    public static IEnumerable<ITokenNode> NextTokens(this ITreeNode token) =>
      token.Root().Tokens().SkipWhile(next => next != token).Skip(1);

    /// <summary>The tokens before the token, the nearest first.</summary>
    public static IEnumerable<ITokenNode> PrevTokens(this ITreeNode token) =>
      token.Root().Tokens().TakeWhile(previous => previous != token).Reverse();

    /// <summary>The token and the tokens before it, the nearest first.</summary>
    public static IEnumerable<ITokenNode> SelfAndPrevTokens(this ITokenNode token) => new[] { token }.Concat(token.PrevTokens());

    [System.ThreadStatic] private static HashSet<ITreeNode> ourSkipped;

    /// <summary>While this thread walks a subtree (ThisAndDescendants), skips the subtree below the node just walked.</summary>
    public static void SkipThisNode(this ITreeNode node) => (ourSkipped ??= new HashSet<ITreeNode>()).Add(node);

    /// <summary>The node and the nodes of its subtree, in document order, but below the nodes skipped on the way.</summary>
    internal static IEnumerable<ITreeNode> WalkThisAndDescendants(ITreeNode node)
    {
      yield return node;
      if (ourSkipped != null && ourSkipped.Remove(node)) yield break;
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        foreach (var descendant in WalkThisAndDescendants(child))
          yield return descendant;
    }
  }
}
