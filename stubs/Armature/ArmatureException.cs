// Stand-in for the DI library BeatyBit.Armature: what a build that can't be done throws.
using System;

namespace BeatyBit.Armature
{
  public class ArmatureException : Exception
  {
    public ArmatureException(string message) : base(message)
    {
    }
  }
}
