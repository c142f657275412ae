/*
 * Lists the Timeline mode's child setting nodes in a fixed order, rebuilt on each read.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace JetBrains.Profiler.Configurations
{
  internal class Timeline : Node
  {
    /// <summary>
    /// AdvancedHeader sits between the basic start options and the event and symbol switches after
    /// it.
    /// </summary>
    public override List<Node> Children => new List<Node>
    {
      new StartMode(),
      new ProfileChildProcesses(),
      new AdvancedHeader(),
      new EnableNativeAllocations(),
      new EnableTpl(),
      new EnableDebugOutput(),
      new LoadPdb()
    };
  }
}
