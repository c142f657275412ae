// Stand-in for the DI library BeatyBit.Armature: marks the constructor to use, or the tag a parameter is built with.
using System;

namespace BeatyBit.Armature
{
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Parameter)]
  public sealed class InjectAttribute : Attribute
  {
    public InjectAttribute(object tag = null) => Tag = tag;

    public object Tag { get; }
  }
}
