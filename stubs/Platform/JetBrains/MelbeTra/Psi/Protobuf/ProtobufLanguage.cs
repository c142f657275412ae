// Stand-in for the vendor platform's language of Protocol Buffers.

namespace JetBrains.MelbeTra.Psi.Protobuf
{
  public class ProtobufLanguage : KnownLanguage
  {
    public static readonly ProtobufLanguage Instance = new ProtobufLanguage();
    protected ProtobufLanguage() : base("PROTOBUF") { }
  }
}
