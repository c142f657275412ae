// Stand-in for the vendor platform's ReflectionSerializersFacade: the serializers of a protocol
// that uses reflection-based models, and the binding of such a model at the top of the protocol.
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;

namespace JetBrains.Rd.Reflection
{
  public class ReflectionSerializersFacade
  {
    public ISerializers Serializers { get; } = new Serializers();

    /// <summary>Identifies the model by its type's name, binds it at the top of the protocol and returns it.</summary>
    public T InitBind<T>(T model, Lifetime lifetime, IProtocol protocol) where T : RdReflectionBindableBase
    {
      var name = typeof(T).Name;
      model.Identify(protocol.Identities, RdId.Root.Mix(name));
      model.Bind(lifetime, protocol, name);
      return model;
    }
  }
}
