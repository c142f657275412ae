// Stand-in for the vendor platform's IL opcodes, as the decoded instructions carry them.
using System.Reflection.Emit;

namespace JetBrains.Metadata.IL
{
  public static class Opcodes
  {
    public static readonly OpCode Throw = OpCodes.Throw;
    public static readonly OpCode Ret = OpCodes.Ret;
  }
}
