// Stand-in for the DI library BeatyBit.Armature (not served by any registry): the builder that holds
// the registrations of one scope, asks its parent builders for what it lacks, and creates objects
// through their constructors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BeatyBit.Armature;

namespace BeatyBit.Armature.Core
{
  public class Builder
  {
    private readonly Dictionary<(Type, object), Registration> myRegistrations = new Dictionary<(Type, object), Registration>();
    private readonly Builder[] myParents;

    [ThreadStatic] private static HashSet<(Type, object)> ourInProgress;

    public Builder(params Builder[] parentBuilders)
    {
      myParents = parentBuilders ?? Array.Empty<Builder>();
    }

    /// <summary>Registers how <typeparamref name="T"/> is built; a later registration of the same type replaces it.</summary>
    public TreatingTuner<T> Treat<T>(object tag = null) => new TreatingTuner<T>(this, tag);

    public TreatingTuner<T> TreatOverride<T>(object tag = null) => new TreatingTuner<T>(this, tag);

    internal void Register(Type type, object tag, Registration registration)
    {
      lock (myRegistrations)
        myRegistrations[(type, tag)] = registration;
    }

    public T Build<T>(object tag = null) => (T)Build(typeof(T), tag);

    public object Build(Type type, object tag = null)
    {
      if (TryBuild(type, tag, out var value))
        return value;
      throw new ArmatureException($"Can't build {type}{(tag == null ? "" : $" tagged {tag}")}: it is not registered");
    }

    public bool TryBuild(Type type, object tag, out object value)
    {
      var registration = Find(type, tag);
      if (registration == null && tag == null && IsCreatable(type))
        registration = new Registration(builder => builder.Create(type, null));
      if (registration == null)
      {
        value = null;
        return false;
      }

      var key = (type, tag);
      var inProgress = ourInProgress ??= new HashSet<(Type, object)>();
      if (!inProgress.Add(key))
        throw new ArmatureException($"Cyclic dependency while building {type}");
      try
      {
        value = registration.Get(this);
        return true;
      }
      finally
      {
        inProgress.Remove(key);
      }
    }

    private Registration Find(Type type, object tag)
    {
      lock (myRegistrations)
        if (myRegistrations.TryGetValue((type, tag), out var registration))
          return registration;
      foreach (var parent in myParents)
      {
        var registration = parent.Find(type, tag);
        if (registration != null)
          return registration;
      }
      return null;
    }

    // A concrete class that nobody registered is still created from its constructor, as a dependency
    // of a factory or a constructor; framework and value types are not.
    private static bool IsCreatable(Type type) =>
      type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && type.Namespace?.StartsWith("System") != true
      && !typeof(Delegate).IsAssignableFrom(type);

    /// <summary>Creates <paramref name="type"/> by its constructor: the one marked [Inject], else the public one with the most parameters.</summary>
    internal object Create(Type type, IReadOnlyList<IArgumentTuner> arguments)
    {
      var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
      if (constructors.Length == 0)
        throw new ArmatureException($"{type} has no public constructor");
      var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                        ?? constructors.OrderByDescending(c => c.GetParameters().Length).First();
      var parameters = constructor.GetParameters();
      var values = new object[parameters.Length];
      for (var i = 0; i < parameters.Length; i++)
        values[i] = ResolveParameter(type, parameters[i], arguments);
      try
      {
        return constructor.Invoke(values);
      }
      catch (TargetInvocationException e) when (e.InnerException != null)
      {
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        throw;
      }
    }

    private object ResolveParameter(Type owner, ParameterInfo parameter, IReadOnlyList<IArgumentTuner> arguments)
    {
      if (arguments != null)
        foreach (var argument in arguments)
          if (argument.Matches(parameter))
            return argument.GetValue(this, parameter);

      var tag = parameter.GetCustomAttribute<InjectAttribute>()?.Tag;
      if (TryBuild(parameter.ParameterType, tag, out var value))
        return value;
      if (parameter.HasDefaultValue)
        return parameter.DefaultValue;
      throw new ArmatureException($"Can't build the parameter '{parameter.Name}' ({parameter.ParameterType}{(tag == null ? "" : $" tagged {tag}")}) of {owner}");
    }
  }
}
