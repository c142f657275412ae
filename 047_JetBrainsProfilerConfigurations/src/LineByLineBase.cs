/*
 * Builds a six-child list on every read, with the TMeterKind node fourth (the new() constraint
 * lets it be created there); TracingBase yields the same sequence.
 */
using System.Collections.Generic;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Impl;

namespace JetBrains.Profiler.Configurations
{
  public class LineByLineBase<TMeterKind> : Node where TMeterKind:Node, new()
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
