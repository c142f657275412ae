// Stand-in for the vendor platform's zone of the Protocol Buffers language.

namespace JetBrains.MelbeTra.Psi.Protobuf
{
    public interface ILanguageProtobufZone : IPsiLanguageZone
  {
  }
}
