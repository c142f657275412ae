using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations.Unix
{
  /// <summary>
  /// Profiling a started program on Linux and macOS, by runtime.
  /// </summary>
  internal class Profile : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.Core] = new AttachTypes(new Sampling(), new SamplingExperimental(), new Tracing(), new Timeline(), new MemorySampled(), new MemoryFull()),
      [Runtime.Mono] = new AttachTypes(new MonoTimeline()),
      [Runtime.UnityMono] = new AttachTypes(new UnityTimeline())
    };
  }

  /// <summary>
  /// Attaching on Linux and macOS: macOS's attach types of .NET Core, filed under the runtime that
  /// the attach list gives a .NET process.
  /// </summary>
  internal class Attach : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.Net] = new MacOs.Attach().ChildrenDict[Runtime.DotNetCore]
    };
  }

  internal class ProfileTests : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.Mixed] = new AttachTypes(new Sampling(), new SamplingExperimental(), new Tracing())
    };
  }
}
