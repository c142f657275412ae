// Stand-in for the vendor platform's IL reader: one instruction of a method body, at its offset,
// with its operand.
using System.Reflection.Emit;

namespace JetBrains.Metadata.IL
{
  public sealed class Instruction
  {
    public Instruction(int offset, OpCode code, object operand)
    {
      Offset = offset;
      Code = code;
      Operand = operand;
    }

    public int Offset { get; }

    public OpCode Code { get; }

    /// <summary>The operand: a number, a string, a token or a branch target; null for none.</summary>
    public object Operand { get; }

    public override string ToString() => $"IL_{Offset:x4}: {Code.Name} {Operand}";
  }
}
