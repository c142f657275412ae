/*
 * Builds the same six children, in the same order, as LineByLineBase, creating fresh instances on
 * every read with TMeterKind fourth.
 */
using System.Collections.Generic;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Impl;

namespace JetBrains.Profiler.Configurations
{
  public class TracingBase<TMeterKind> : Node where TMeterKind:Node, new()
  {
    public override List<Node> Children { get {
      return new List<Node>
      {
        new StartMode(),
        new ProfileChildProcesses(),
        new AdvancedHeader(),
        new TMeterKind(),
        new EnableJitInlining(),
        new PrecisionMode()
      }; } }
  }
}
