/*
 * The Unix Timeline mode has just one setting node, StartImmediately, unlike Timeline's list.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{
  internal class TimelineUnix : Node
  {
    public override List<Node> Children => new List<Node>
    {
      new StartImmediately(),
    };
  }
}
