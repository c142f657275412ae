using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations.Linux
{
  /// <summary>
  /// The profiling actions on Linux; attaching is as on macOS (.NET Core only).
  /// </summary>
  internal class Root : DictNode<ProfilingAction>
  {
    public override Dictionary<ProfilingAction, Node> ChildrenDict => new Dictionary<ProfilingAction, Node>
    {
      [ProfilingAction.Profile] = new Unix.Profile(),
      [ProfilingAction.Attach] = new Unix.Attach(),
      [ProfilingAction.ProfileTests] = new Unix.ProfileTests()
    };
  }
}
