// Stand-in for the vendor platform's CtxWriteDelegate: writes one value of the protocol.
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public delegate void CtxWriteDelegate<in T>(SerializationCtx ctx, UnsafeWriter writer, T value);
}
