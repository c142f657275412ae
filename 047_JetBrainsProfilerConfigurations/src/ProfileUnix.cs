using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Rider.Model;
#if HARVESTING
using ResourceKey = System.String;
#endif

namespace JetBrains.Profiler.Configurations
{
  internal class ProfileUnix : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.NetFramework] = new NetUnixProfile(),
      [Runtime.Mono] = new Mono(),
      [Runtime.Unity] = new Unity()
    };
  }

  internal class NetUnixProfile : Node
  {
    public override List<Node> Children => new List<Node>
    {
      new SamplingUnix(),
      new SamplingUnixExperimental(),
      new TracingUnix(),
      new TimelineUnix()
    };
  }

  internal class UnitTestsUnix : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.NetFramework] = new NetUnixUnitTests(),
      [Runtime.Mono] = new Mono(),
      [Runtime.Unity] = new Unity()
    };
  }

  internal class NetUnixUnitTests : Node
  {
    public override List<Node> Children => new List<Node>
    {
      new SamplingUnix(),
      new SamplingUnixExperimental(),
      new TracingUnix()
    };
  }
}
