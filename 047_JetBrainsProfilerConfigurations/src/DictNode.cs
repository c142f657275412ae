/*
 * Base for nodes whose children are keyed by T: the sealed Children turns the dictionary's values
 * into a new list, and GetValueSafe looks one child up by key, possibly yielding null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations
{
  public abstract class DictNode<T> : Node
  {
    [NotNull] public abstract Dictionary<T, Node> ChildrenDict { get; }

    [CanBeNull]
    public sealed override List<Node> Children
    {
      get { return ChildrenDict.Values.ToList(); }
    }

    [CanBeNull]
    public Node GetValueSafe([NotNull] T key)
    {
      return ChildrenDict.GetValueSafe(key);
    }
  }
}
