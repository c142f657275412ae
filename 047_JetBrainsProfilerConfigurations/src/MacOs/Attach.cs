/*
 * Maps runtimes to attach options; only DotNetCore is present, offering the Unix sampling,
 * timeline and sampled-memory nodes, and the dictionary is rebuilt on each read.
 */
using System.Collections.Generic;
using JetBrains.Platform.RdFramework.Base;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations.MacOs
{
  internal class Attach : DictNode<Runtime>
  {
    public override Dictionary<Runtime, Node> ChildrenDict { get {
      var dictionary = new Dictionary<Runtime, Node>();
      dictionary.Add(Runtime.DotNetCore,
        new AttachTypes(new Node[] {new Unix.Sampling(), new Unix.Timeline(), new Unix.MemorySampled()}));

      return dictionary;
    } }
  }
}
