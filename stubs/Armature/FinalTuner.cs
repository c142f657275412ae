// Stand-in for the DI library BeatyBit.Armature: tunes a registration after its way of building is set.
using System.Collections.Generic;
using BeatyBit.Armature.Core;

namespace BeatyBit.Armature
{
  public sealed class FinalTuner
  {
    internal Registration Registration;
    internal readonly List<IArgumentTuner> Arguments = new List<IArgumentTuner>();

    /// <summary>The object is built once and the same instance is handed out after.</summary>
    public FinalTuner AsSingleton()
    {
      Registration.MakeSingleton();
      return this;
    }

    /// <summary>Forgets the singleton's instance (its owner's lifetime has ended).</summary>
    public void Release() => Registration.Release();

    /// <summary>Values for constructor parameters: <see cref="ForParameter"/> tuners, or plain values matched by type.</summary>
    public FinalTuner UsingArguments(params object[] arguments)
    {
      foreach (var argument in arguments)
        Arguments.Add(argument as IArgumentTuner ?? new ValueByType(argument));
      return this;
    }
  }
}
