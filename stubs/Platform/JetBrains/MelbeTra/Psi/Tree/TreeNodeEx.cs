// Stand-in for the vendor platform's helpers of syntax trees: the tokens of a subtree in order.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public static class TreeNodeEx
  {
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
  }
}
