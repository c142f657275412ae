/*
 * Top of the tree, keyed by OS with no Unknown entry; every read of ChildrenDict builds new per-OS
 * subtrees.
 */
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations
{
  internal class Root : DictNode<Os>
  {
    public override Dictionary<Os, Node> ChildrenDict { get { return new Dictionary<Os, Node>()
    {
      {Os.Windows, new Windows.Root()},
      {Os.Linux, new Linux.Root()},
      {Os.MacOs, new MacOs.Root()}
    };
    } }
    
    public static Root Instance = new Root();
  }
}
