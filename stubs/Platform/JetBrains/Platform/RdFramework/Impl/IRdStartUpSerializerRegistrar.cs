// Stand-in for the vendor platform's IRdStartUpSerializerRegistrar: a component that registers
// model serializers on the shell's protocol when the protocol is created.
using JetBrains.Rd;

namespace JetBrains.Platform.RdFramework.Impl
{
  public interface IRdStartUpSerializerRegistrar
  {
    void Register(ISerializers serializers);
  }
}
