// Stand-in for the vendor platform's helpers of syntax trees: the tokens of a subtree in order.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public static class TreeNodeEx
  {
    /// <summary>The node's language, if the platform knows it.</summary>
    public static KnownLanguage GetKnownLanguage(this ITreeNode node) => node.Language as KnownLanguage;

    public static IEnumerable<ITokenNode> Tokens(this ITreeNode node)
    {
      if (node is ITokenNode token)
      {
        yield return token;
        yield break;
      }
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        foreach (var childToken in child.Tokens())
          yield return childToken;
    }

    /// <summary>The topmost ancestor of the node (the node itself when it has no parent).</summary>
    public static ITreeNode Root(this ITreeNode node)
    {
      while (node.Parent != null) node = node.Parent;
      return node;
    }

    /// <summary>The nodes of type T below the node (the node itself included), in order.</summary>
    public static IEnumerable<T> Descendants<T>(this ITreeNode node) where T : class, ITreeNode
    {
      if (node is T self) yield return self;
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        foreach (var descendant in child.Descendants<T>())
          yield return descendant;
    }

    /// <summary>The nodes below the node (the node itself not counted) that have children, in order.</summary>
    public static IEnumerable<ITreeNode> CompositeDescendants(this ITreeNode node)
    {
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        if (child.FirstChild != null)
          foreach (var descendant in child.Descendants<ITreeNode>())
            if (descendant.FirstChild != null)
              yield return descendant;
    }

    public static IEnumerable<T> ToEnumerable<T>(this IEnumerable<T> nodes) => nodes;

    /// <summary>The node and the nodes of its subtree, in document order.</summary>
    public static TreeNodeEnumerable<ITreeNode> ThisAndDescendants(this ITreeNode node) =>
      new TreeNodeEnumerable<ITreeNode>(TreeTextRangeEx.WalkThisAndDescendants(node));

    /// <summary>The references that the node itself makes (a node of the stand-in code model makes one when it is a reference).</summary>
    public static ReferenceCollection GetFirstClassReferences(this ITreeNode node) =>
      node is JetBrains.MelbeTra.Psi.Resolve.IReference reference ? new ReferenceCollection(new[] { reference }) : ReferenceCollection.Empty;

    /// <summary>Whether the node holds no text.</summary>
    public static bool IsZeroLength(this ITreeNode node) => node.GetTextLength() == 0;
    public static JetBrains.DocumentModel.DocumentOffset GetDocumentStartOffset(this ITreeNode node) => node.GetDocumentRange().StartOffset;
    public static JetBrains.DocumentModel.DocumentOffset GetDocumentEndOffset(this ITreeNode node) => node.GetDocumentRange().EndOffset;

    /// <summary>The nearest ancestor of type T that the predicate accepts (the node itself counted when asked), or null.</summary>
    public static T GetContainingNode<T>(this ITreeNode node, System.Func<T, bool> predicate, bool returnThis) where T : class, ITreeNode
    {
      for (var current = returnThis ? node : node.Parent; current != null; current = current.Parent)
        if (current is T found && predicate(found)) return found;
      return null;
    }

    /// <summary>The offset of the node's start in its tree's text: the length of all the text before it.</summary>
    public static TreeOffset GetTreeStartOffset(this ITreeNode node)
    {
      var offset = 0;
      for (var current = node; current != null; current = current.Parent)
        for (var previous = current.PrevSibling; previous != null; previous = previous.PrevSibling)
          offset += previous.GetTextLength();
      return new TreeOffset(offset);
    }

    /// <summary>The deepest node of the subtree whose document range holds the range, or null.</summary>
    public static ITreeNode FindNodeAt(this ITreeNode node, JetBrains.DocumentModel.DocumentRange range)
    {
      if (!node.GetDocumentRange().Contains(range)) return null;
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
      {
        var found = child.FindNodeAt(range);
        if (found != null) return found;
      }
      return node;
    }

    /// <summary>The deepest node of the subtree whose document range holds the offset, or null.</summary>
    public static ITreeNode FindNodeAt(this ITreeNode node, JetBrains.DocumentModel.DocumentOffset offset) =>
      node.FindNodeAt(new JetBrains.DocumentModel.DocumentRange(offset, offset));

    /// <summary>The node and its ancestors, the node first.</summary>
    public static IEnumerable<ITreeNode> SelfAndPathToRoot(this ITreeNode node)
    {
      for (var current = node; current != null; current = current.Parent)
        yield return current;
    }

    /// <summary>The node's ancestors, its parent first.</summary>
    public static IEnumerable<ITreeNode> PathToRoot(this ITreeNode node) => node.Parent?.SelfAndPathToRoot() ?? Enumerable.Empty<ITreeNode>();

    /// <summary>The innermost node that holds both nodes, or null when they are of different trees.</summary>
    public static ITreeNode FindCommonParent(this ITreeNode node, ITreeNode other) =>
      node.SelfAndPathToRoot().FirstOrDefault(ancestor => ancestor.Contains(other));

    /// <summary>The nearest ancestor of type T (the node itself not counted), or null.</summary>
    /// <summary>The nodes of the type that contain the node, the nearest first.</summary>
    public static IEnumerable<T> ContainingNodes<T>(this ITreeNode node) where T : class, ITreeNode
    {
      for (var parent = node.Parent; parent != null; parent = parent.Parent)
        if (parent is T found) yield return found;
    }

    public static bool IsWhitespaceToken(this ITreeNode node) => node is ITokenNode && node.GetText().Length > 0 && string.IsNullOrWhiteSpace(node.GetText());

    /// <summary>Where navigation to the node goes: a declaration's name, else the node.</summary>
    public static JetBrains.DocumentModel.DocumentRange GetNavigationRange(this ITreeNode node) =>
      node is IDeclaration declaration ? declaration.GetNameDocumentRange() : node.GetDocumentRange();

    public static void AssertIsValid(this ITreeNode node, string message) => JetBrains.Diagnostics.Assertion.Assert(node.IsValid(), message);

    /// <summary>The nearest ancestor of type T (the node itself counted when asked), or null.</summary>
    public static T GetContainingNode<T>(this ITreeNode node, bool returnThis) where T : class, ITreeNode =>
      node.GetContainingNode<T>(_ => true, returnThis);

    public static T GetContainingNode<T>(this ITreeNode node) where T : class, ITreeNode
    {
      for (var parent = node.Parent; parent != null; parent = parent.Parent)
        if (parent is T found) return found;
      return null;
    }

    /// <summary>The nodes of the file whose text holds the range's start, the innermost first.</summary>
    public static IEnumerable<ITreeNode> FindNodesAt(this IFile file, TreeTextRange range) => file.FindNodesAt(range.StartOffset);
    /// <summary>The innermost node of the file whose text holds the offset, or null.</summary>
    public static ITreeNode FindNodeAt(this IFile file, TreeOffset offset) => System.Linq.Enumerable.FirstOrDefault(file.FindNodesAt(offset));

    /// <summary>The nodes of the file whose text holds the offset, the innermost first.</summary>
    public static IEnumerable<ITreeNode> FindNodesAt(this IFile file, TreeOffset offset)
    {
      var found = new List<ITreeNode>();
      for (ITreeNode node = file; node != null;)
      {
        found.Add(node);
        var start = 0;
        ITreeNode next = null;
        for (var child = node.FirstChild; child != null; child = child.NextSibling)
        {
          var length = child.GetTextLength();
          if (offset.Offset >= start && offset.Offset < start + length) { next = child; break; }
          start += length;
        }
        offset = new TreeOffset(offset.Offset - start);
        node = next;
      }
      found.Reverse();
      return found;
    }

    /// <summary>The sibling before the node that is not whitespace or a comment.</summary>
    public static ITreeNode GetPreviousMeaningfulSibling(this ITreeNode node)
    {
      var sibling = node.PrevSibling;
      while (sibling != null && !IsMeaningful(sibling)) sibling = sibling.PrevSibling;
      return sibling;
    }

    /// <summary>The sibling after the node that is not whitespace or a comment.</summary>
    public static ITreeNode GetNextMeaningfulSibling(this ITreeNode node)
    {
      var sibling = node.NextSibling;
      while (sibling != null && !IsMeaningful(sibling)) sibling = sibling.NextSibling;
      return sibling;
    }

    /// <summary>The node's document text range without the comments and whitespace at its edges.</summary>
    public static JetBrains.Util.TextRange GetTextRangeWithoutCommentsAndSpaces(this ITreeNode node)
    {
      var first = node.FirstChild;
      while (first != null && !IsMeaningful(first)) first = first.NextSibling;
      var last = node.LastChild;
      while (last != null && !IsMeaningful(last)) last = last.PrevSibling;
      if (first == null) return node.GetDocumentRange().TextRange;
      return new JetBrains.Util.TextRange(first.GetTextRangeWithoutCommentsAndSpaces().StartOffset, last.GetTextRangeWithoutCommentsAndSpaces().EndOffset);
    }

    private static bool IsMeaningful(ITreeNode node) => node is not IComment && !string.IsNullOrWhiteSpace(node.GetText());

    /// <summary>A copy of the node out of its tree (the stand-in code model resolves nothing, so there is nothing to carry).</summary>
    public static T CopyWithResolve<T>(this T node) where T : ITreeNode =>
      node is JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree.TreeElement element ? (T)(ITreeNode)element.Copy() : throw new System.InvalidOperationException("Only nodes of a syntax tree are copied");

    /// <summary>Whether the other node is this one or inside it.</summary>
    public static bool Contains(this ITreeNode node, ITreeNode other)
    {
      for (var current = other; current != null; current = current.Parent)
        if (current == node) return true;
      return false;
    }

    /// <summary>
    /// The first node after this one, in document order, that the function accepts; IGNORE skips a
    /// node with its subtree, CONTINUE goes on into it.
    /// </summary>
    public static ITreeNode FindNextNode(this ITreeNode node, System.Func<ITreeNode, TreeNodeActionType> accept)
    {
      var current = node;
      while (current != null)
      {
        var next = current.NextSibling;
        while (next == null && current.Parent != null)
        {
          current = current.Parent;
          next = current.NextSibling;
        }
        if (next == null) return null;
        var found = FindIn(next, accept);
        if (found != null) return found;
        current = next;
      }
      return null;
    }

    /// <summary>The first node before this one, going back in document order, that the function accepts.</summary>
    public static ITreeNode FindPreviousNode(this ITreeNode node, System.Func<ITreeNode, TreeNodeActionType> accept)
    {
      var current = node;
      while (current != null)
      {
        var previous = current.PrevSibling;
        while (previous == null && current.Parent != null)
        {
          current = current.Parent;
          previous = current.PrevSibling;
        }
        if (previous == null) return null;
        var found = FindInBackwards(previous, accept);
        if (found != null) return found;
        current = previous;
      }
      return null;
    }

    private static ITreeNode FindInBackwards(ITreeNode node, System.Func<ITreeNode, TreeNodeActionType> accept)
    {
      switch (accept(node))
      {
        case TreeNodeActionType.ACCEPT: return node;
        case TreeNodeActionType.IGNORE: return null;
      }
      for (var child = node.LastChild; child != null; child = child.PrevSibling)
        if (FindInBackwards(child, accept) is { } found) return found;
      return null;
    }

    private static ITreeNode FindIn(ITreeNode node, System.Func<ITreeNode, TreeNodeActionType> accept)
    {
      switch (accept(node))
      {
        case TreeNodeActionType.ACCEPT: return node;
        case TreeNodeActionType.IGNORE: return null;
      }
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        if (FindIn(child, accept) is { } found) return found;
      return null;
    }

    /// <summary>The next sibling after the whitespace that follows the node, or null.</summary>
    public static ITreeNode SkipRightWhitespaceTokens(this ITreeNode node)
    {
      var next = node.NextSibling;
      while (next is ITokenNode && next.GetText().Trim().Length == 0) next = next.NextSibling;
      return next;
    }

    /// <summary>The node's range without the whitespace at its ends.</summary>
    public static JetBrains.DocumentModel.DocumentRange GetDocumentRangeTrimWhiteSpaces(this ITreeNode node)
    {
      var range = node.GetDocumentRange();
      if (!range.IsValid()) return range;
      var text = node.GetText();
      var start = text.Length - text.TrimStart().Length;
      var end = text.TrimEnd().Length;
      return end <= start ? range : new JetBrains.DocumentModel.DocumentRange(range.Document, new JetBrains.Util.TextRange(range.TextRange.StartOffset + start, range.TextRange.StartOffset + end));
    }

    /// <summary>The node's children in order.</summary>
    public static IEnumerable<ITreeNode> Children(this ITreeNode node)
    {
      for (var child = node.FirstChild; child != null; child = child.NextSibling)
        yield return child;
    }
  }
}
