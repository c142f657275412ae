// Stand-in for the vendor platform's token types of Protocol Buffers.
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.Protobuf.Parsing
{
  public static class ProtobufTokenType
  {
    public static readonly TokenNodeType LCURLY = new TokenNodeType("LCURLY");
    public static readonly TokenNodeType RCURLY = new TokenNodeType("RCURLY");
  }
}
