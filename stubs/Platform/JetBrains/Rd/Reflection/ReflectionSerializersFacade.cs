// Stand-in for the vendor platform's ReflectionSerializersFacade: the serializers of a protocol,
// and the binding of a reflection model: each of its get-only members that is a protocol entity
// (a call, a signal) is made with the serializers ReflectionSerializers builds for its value types,
// set, and bound under its name.
using System.Linq;
using System.Reflection;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;

namespace JetBrains.Rd.Reflection
{
  public sealed class ReflectionSerializersFacade
  {
    public ISerializers Serializers { get; } = new Serializers();

    public T InitBind<T>(T model, Lifetime lifetime, IProtocol protocol) where T : RdExtReflectionBindableBase
    {
      var type = model.GetType();
      InitMembers(model);
      model.Identify(protocol.Identities, protocol.Identities.Mix(RdId.Root, type.Name));
      return model.BindTopLevel(lifetime, protocol, type.Name);
    }

    /// <summary>Makes the model's members as InitBind does, for a model that is bound otherwise (as an extension of another entity).</summary>
    public static T InitMembers<T>(T model) where T : RdExtReflectionBindableBase
    {
      var type = model.GetType();
      foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => typeof(IRdBindable).IsAssignableFrom(p.PropertyType)).OrderBy(p => p.Name))
      {
        var value = property.GetValue(model);
        if (value == null)
        {
          value = RdReflectionBindableBase.CreateMember(property.PropertyType);
          var backingField = type.GetField($"<{property.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
          if (backingField != null) backingField.SetValue(model, value);
          else property.SetValue(model, value);
        }
        model.AddBindableChild(property.Name, value);
      }
      return model;
    }
  }
}
