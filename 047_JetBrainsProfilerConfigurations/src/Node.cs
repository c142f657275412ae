/*
 * Base of the configuration tree: Children is null for leaves, and LeftIndent is freely settable.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{
  public abstract class Node
  {
    [CanBeNull]
    public abstract List<Node> Children
    {
      get;
    }

    public Indent LeftIndent { get; set;}
  }
}
