// Stand-in for the DI library BeatyBit.Armature: what Builder.Treat<T>() returns, to say how T is built.
using System;
using BeatyBit.Armature.Core;

namespace BeatyBit.Armature
{
  public sealed class TreatingTuner<T>
  {
    private readonly Builder myBuilder;
    private readonly object myTag;

    internal TreatingTuner(Builder builder, object tag)
    {
      myBuilder = builder;
      myTag = tag;
    }

    /// <summary>T itself is created by its constructor.</summary>
    public FinalTuner AsIs() => AsCreated(typeof(T));

    public FinalTuner AsCreated<TImplementation>() => AsCreated(typeof(TImplementation));

    /// <summary>T is whatever the builder builds for <typeparamref name="TImplementation"/>, following its registration.</summary>
    public FinalTuner As<TImplementation>() where TImplementation : T =>
      Register(builder => builder.Build(typeof(TImplementation)), null);

    public void AsInstance(T instance) => Register(_ => instance, null);

    public FinalTuner AsCreatedWith(Func<T> factory) => Register(_ => factory(), null);

    public FinalTuner AsCreatedWith<T1>(Func<T1, T> factory) => Register(builder => factory(builder.Build<T1>()), null);

    public FinalTuner AsCreatedWith<T1, T2>(Func<T1, T2, T> factory) =>
      Register(builder => factory(builder.Build<T1>(), builder.Build<T2>()), null);

    private FinalTuner AsCreated(Type type)
    {
      var tuner = new FinalTuner();
      return Register(builder => builder.Create(type, tuner.Arguments), tuner);
    }

    private FinalTuner Register(Func<Builder, object> factory, FinalTuner tuner)
    {
      var registration = new Registration(factory);
      myBuilder.Register(typeof(T), myTag, registration);
      tuner ??= new FinalTuner();
      tuner.Registration = registration;
      return tuner;
    }
  }
}
