/*
 * Picks the profiling template node for each action on macOS, reusing the Unix nodes for Profile,
 * Attach and ProfileTests.
 */
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations.MacOs
{
  internal class Root : DictNode<ProfilingAction>
  {
    /// <summary>
    /// Because this property is expression-bodied, every read builds a fresh dictionary holding new
    /// node instances.
    /// </summary>
    public override Dictionary<ProfilingAction, Node> ChildrenDict => new Dictionary<ProfilingAction, Node>
    {
      [ProfilingAction.Profile] = new Unix.Profile(),
      [ProfilingAction.Attach] = new Unix.Attach(),
      [ProfilingAction.ProfileTests] = new Unix.ProfileTests()
    };
  }
}
