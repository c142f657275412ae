using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
#if HARVESTING
using ResourceKey = System.String;
#endif

namespace JetBrains.Profiler.Configurations
{
  internal class Mono : Node
  {
    public override List<Node> Children => new List<Node>
    {
      new MonoTimeline()
    };
  }

  internal class MonoTimeline : Node
  {
    public override List<Node> Children => GetNodes();

    private static List<Node> GetNodes()
    {
      var nodeList = new List<Node>
      {
        new StartMode(),
        new ProfileChildProcesses()
      };

      if (PlatformUtil.IsRunningUnderWindows)
      {
        nodeList.AddRange(new Node[]
        {
          new AdvancedHeader(),
          new ProfileNative(),
          new MonoEnableNativeAllocations(),
          new MonoLoadPdb()
        });
      }

      return nodeList;
    }
  }
}
