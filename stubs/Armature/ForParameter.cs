// Stand-in for the DI library BeatyBit.Armature: picks constructor parameters and says where their values come from.
using System;
using System.Reflection;
using BeatyBit.Armature.Core;

namespace BeatyBit.Armature
{
  public static class ForParameter
  {
    public static ParameterTuner OfType<T>() => new ParameterTuner(typeof(T));
  }

  public sealed class ParameterTuner
  {
    private readonly Type myType;

    internal ParameterTuner(Type type) => myType = type;

    public IArgumentTuner UseValue(object value) => new Argument(myType, (_, _) => value);

    /// <summary>The parameter is built by its type with this tag.</summary>
    public IArgumentTuner UseTag(object tag) => new Argument(myType, (builder, parameter) => builder.Build(parameter.ParameterType, tag));

    private sealed class Argument : IArgumentTuner
    {
      private readonly Type myType;
      private readonly Func<Builder, ParameterInfo, object> myValue;

      public Argument(Type type, Func<Builder, ParameterInfo, object> value)
      {
        myType = type;
        myValue = value;
      }

      public bool Matches(ParameterInfo parameter) => parameter.ParameterType == myType;
      public object GetValue(Builder builder, ParameterInfo parameter) => myValue(builder, parameter);
    }
  }

  public interface IArgumentTuner
  {
    bool Matches(ParameterInfo parameter);
    object GetValue(Builder builder, ParameterInfo parameter);
  }

  internal sealed class ValueByType : IArgumentTuner
  {
    private readonly object myValue;

    public ValueByType(object value) => myValue = value;

    public bool Matches(ParameterInfo parameter) => myValue != null && parameter.ParameterType.IsInstanceOfType(myValue);
    public object GetValue(Builder builder, ParameterInfo parameter) => myValue;
  }
}
