// Stand-in for the vendor platform's ISerializers: the registry of polymorphic types of a
// protocol, each written with its type id so the other side can read it back.
using System;
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public interface ISerializers
  {
    void Register<T>(CtxReadDelegate<T> reader, CtxWriteDelegate<T> writer, long? predefinedType = null);
    void RegisterEnum<T>() where T : unmanaged, Enum;
    void RegisterToplevelOnce(Type toplevelType, Action<ISerializers> registerDeclaredTypesSerializers);
    T Read<T>(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> unknownInstanceReader = null);
    void Write<T>(SerializationCtx ctx, UnsafeWriter writer, T value);
  }
}
