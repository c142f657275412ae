// Stand-in for the vendor platform's SerializationCtx: what a read or write delegate needs of its
// protocol. Interned values are written in full.
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public readonly struct SerializationCtx
  {
    public SerializationCtx(IProtocol protocol) : this(protocol.Serializers, protocol.Identities) { }

    public SerializationCtx(ISerializers serializers, IIdentities identities = null, object internRoots = null)
    {
      Serializers = serializers;
      Identities = identities;
    }

    public ISerializers Serializers { get; }
    public IIdentities Identities { get; }

    public T ReadInterned<T>(UnsafeReader reader, string internKey, CtxReadDelegate<T> readValueDelegate) => readValueDelegate(this, reader);

    public void WriteInterned<T>(UnsafeWriter writer, T value, string internKey, CtxWriteDelegate<T> writeValueDelegate) => writeValueDelegate(this, writer, value);
  }
}
