// Stand-in for the vendor platform's RdReflectionBindableBase: a protocol model whose members are
// its get-only properties of the protocol's entity types (RdProperty, RdSignal, RdMap, RdList,
// RdSet, RdCall) and of nested models. They are made when the model is, with the serializers
// ReflectionSerializers builds for their value types, and are bound as its children under their
// property names; so two sides that make the same model class give the members the same ids.
using JetBrains.Metadata.Access;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;

namespace JetBrains.Rd.Reflection
{
  public abstract class RdReflectionBindableBase : RdBindableBase
  {
    private static readonly Dictionary<Type, Type> ourEntityTypes = new Dictionary<Type, Type>
    {
      { typeof(RdProperty<>), typeof(RdProperty<>) },
      { typeof(RdSignal<>), typeof(RdSignal<>) },
      { typeof(RdList<>), typeof(RdList<>) },
      { typeof(RdSet<>), typeof(RdSet<>) },
      { typeof(RdMap<,>), typeof(RdMap<,>) },
      { typeof(RdCall<,>), typeof(RdCall<,>) }
    };

    protected RdReflectionBindableBase()
    {
      foreach (var property in MemberProperties(GetType()))
      {
        var field = property.DeclaringType!.GetField($"<{property.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
        if (field == null || field.GetValue(this) != null) continue;
        var member = CreateMember(property.PropertyType);
        field.SetValue(this, member);
        BindableChildren.Add(new KeyValuePair<string, object>(property.Name, member));
      }
    }

    private static IEnumerable<PropertyInfo> MemberProperties(Type type) =>
      type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
        .Where(property => !property.CanWrite && property.GetIndexParameters().Length == 0 && IsMemberType(property.PropertyType))
        .OrderBy(property => property.MetadataToken);

    private static bool IsMemberType(Type type) =>
      type.IsGenericType && ourEntityTypes.ContainsKey(type.GetGenericTypeDefinition())
      || typeof(RdReflectionBindableBase).IsAssignableFrom(type) && !type.IsAbstract;

    internal static object CreateMember(Type type)
    {
      if (!type.IsGenericType) return Activator.CreateInstance(type);
      var delegates = type.GetGenericArguments().SelectMany(argument => new[] { ReflectionSerializers.GetReader(argument), ReflectionSerializers.GetWriter(argument) }).ToArray();
      // The constructor that takes the read and write delegates, its optional parameters at their defaults.
      var constructor = type.GetConstructors().First(c =>
      {
        var parameters = c.GetParameters();
        return parameters.Length >= delegates.Length && parameters.Skip(delegates.Length).All(p => p.IsOptional)
          && parameters.Take(delegates.Length).Select((p, i) => p.ParameterType.IsInstanceOfType(delegates[i])).All(ok => ok);
      });
      var arguments = delegates.Concat(constructor.GetParameters().Skip(delegates.Length).Select(p => p.DefaultValue)).ToArray();
      return constructor.Invoke(arguments);
    }

    public override void Print(PrettyPrinter printer)
    {
      printer.Print(GetType().Name + " (" + RdId + ")");
    }
  }
}
