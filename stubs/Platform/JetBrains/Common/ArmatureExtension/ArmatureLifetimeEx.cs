// Stand-in for the vendor platform's extension of the DI library: a singleton that lives as long as a lifetime.
using BeatyBit.Armature;
using JetBrains.Lifetimes;

namespace JetBrains.Common.ArmatureExtension
{
  public static class ArmatureLifetimeEx
  {
    /// <summary>Built once while the lifetime is alive; when it terminates the instance is released.</summary>
    public static FinalTuner AsSingleton(this FinalTuner tuner, Lifetime lifetime)
    {
      tuner.AsSingleton();
      lifetime.OnTermination(tuner.Release);
      return tuner;
    }
  }
}
