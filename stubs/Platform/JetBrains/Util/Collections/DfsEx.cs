// Stand-in for the vendor platform's depth-first walk of a tree.
using System;
using System.Collections.Generic;

namespace JetBrains.Util.Collections
{
  public static class DfsEx
  {
    /// <summary>Runs the action on the node, then on each node below it, depth first.</summary>
    public static void Dfs<T>(this T node, Func<T, IEnumerable<T>> children, Action<T> action)
    {
      action(node);
      foreach (var child in children(node)) child.Dfs(children, action);
    }
  }
}
