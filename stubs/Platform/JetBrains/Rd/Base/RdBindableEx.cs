// Stand-in for the vendor platform's RdBindableEx: binds a model at the top of a protocol.
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Base
{
  public static class RdBindableEx
  {
    public static T BindTopLevel<T>(this T entity, Lifetime lifetime, IProtocol protocol, string name) where T : IRdBindable
    {
      entity.Bind(lifetime, protocol, name);
      return entity;
    }

    public static IProtocol TryGetProto(this IRdDynamic entity) => entity?.Proto;

    public static IProtocol GetProtoOrThrow(this IRdDynamic entity) =>
      entity.Proto ?? throw new System.InvalidOperationException($"{entity} is not bound to a protocol");
  }
}
