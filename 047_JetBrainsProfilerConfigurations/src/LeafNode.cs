/*
 * Base for nodes without children: the sealed Children always returns null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{
  public abstract class LeafNode : Node
  {
     [CanBeNull] public sealed override List<Node> Children { get { return null; }}
  }
}
