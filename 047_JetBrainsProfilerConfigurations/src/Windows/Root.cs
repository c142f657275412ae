using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations.Windows
{
  /// <summary>
  /// The profiling actions on Windows, each with the runtimes it serves.
  /// </summary>
  internal class Root : DictNode<ProfilingAction>
  {
    public override Dictionary<ProfilingAction, Node> ChildrenDict => new Dictionary<ProfilingAction, Node>
    {
      [ProfilingAction.Profile] = new Profile(),
      [ProfilingAction.Attach] = new Attach(),
      [ProfilingAction.ProfileTests] = new ProfileTests()
    };
  }

  internal class Profile : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.NetFx] = new AttachTypes(new Sampling(), new Tracing(), new LineByLine(), new Timeline(), new MemorySampled(), new MemoryFull()),
      [Runtime.Core] = new AttachTypes(new Sampling(), new Tracing(), new LineByLine(), new Timeline(), new MemorySampled(), new MemoryFull()),
      [Runtime.Mono] = new AttachTypes(new MonoTimeline()),
      [Runtime.UnityMono] = new AttachTypes(new UnityTimeline()),
      [Runtime.MonoTimeline] = new AttachTypes(new Timeline()),
      [Runtime.Native] = new AttachTypes(new Sampling(), new Timeline())
    };
  }

  /// <summary>
  /// A running .NET process is attached to by sampling, timeline or sampled memory; any other by
  /// the timeline.
  /// </summary>
  internal class Attach : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.Net] = new AttachTypes(new Sampling(), new Timeline(), new MemorySampled()),
      [Runtime.Mono] = new AttachTypes(new Timeline()),
      [Runtime.UnityMono] = new AttachTypes(new Timeline()),
      [Runtime.MonoTimeline] = new AttachTypes(new Timeline()),
      [Runtime.Native] = new AttachTypes(new Timeline())
    };
  }

  /// <summary>
  /// Unit tests run in whatever runtime their project targets (Mixed).
  /// </summary>
  internal class ProfileTests : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict => new Dictionary<Runtime, Node>
    {
      [Runtime.Mixed] = new AttachTypes(new Sampling(), new Tracing(), new LineByLine(), new Timeline(), new MemorySampled(), new MemoryFull())
    };
  }
}
