// Stand-in for the vendor platform's CtxReadDelegate: reads one value of the protocol.
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public delegate T CtxReadDelegate<out T>(SerializationCtx ctx, UnsafeReader reader);
}
