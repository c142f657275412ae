/*
 * Native profiling offers one child node, the Timeline setting group.
 */
using System.Collections.Generic;

namespace JetBrains.Profiler.Configurations
{
  internal class Native : Node
  {
    public override List<Node> Children => new List<Node>
    {
      new Timeline()
    };
  }
}
