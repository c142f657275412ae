// Stand-in for the vendor platform's IL opcodes' values, as the decoded instructions' codes carry them.
using System.Reflection.Emit;

namespace JetBrains.Metadata.IL
{
  public static class OpcodeValue
  {
    public const short Call = 0x28;
    public const short Calli = 0x29;
    public const short Callvirt = 0x6F;
    public const short Newobj = 0x73;
  }
}
