/*
 * Builds four children on every read, ending with the TMeterKind node; unlike the tracing and
 * line-by-line bases it adds no JIT inlining or precision options.
 */
using System.Collections.Generic;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Impl;

namespace JetBrains.Profiler.Configurations
{
  public class SamplingBase<TMeterKind> : Node where TMeterKind:Node, new()
  {
    public override List<Node> Children { get {
      return new List<Node>
      {
        new StartMode(),
        new ProfileChildProcesses(),
        new AdvancedHeader(),
        new TMeterKind()
      }; } }
  }
}
