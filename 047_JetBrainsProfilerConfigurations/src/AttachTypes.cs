/*
 * Holds the nodes offered for attaching, copying the constructor's array once into a list that
 * Children returns on every read.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{
  internal class AttachTypes : Node
  {
    public AttachTypes(params Node[] supportedTypes)
    {
      Children = new List<Node>(supportedTypes);
    }

    [CanBeNull]
    public override List<Node> Children { get; }
  }
}
