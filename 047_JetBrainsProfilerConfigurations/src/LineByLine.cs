/*
 * Gives the line-by-line profiling mode its fixed, ordered list of child setting nodes.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{
  internal class LineByLine : Node
  {
    /// <summary>
    /// The list is rebuilt on every read, so editing one result never changes later reads.
    /// </summary>
    public override List<Node> Children => new List<Node>
    {
      new StartMode(),
      new ProfileChildProcesses(),
      new AdvancedHeader(), 
      new TracingMeterKinds(),
      new EnableJitInlining(),
      new PrecisionMode()
    };
  }
}
