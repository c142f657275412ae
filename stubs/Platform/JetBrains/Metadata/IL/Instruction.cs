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

    /// <summary>
    /// The operand: an int, long, float or double for a number; an int for a local's or argument's
    /// index; the target offset (an int) for a branch, an int[] of them for a switch; the string for
    /// ldstr; the metadata token for a type, member or signature; null for none.
    /// </summary>
    public object Operand { get; }

    public override string ToString() => $"IL_{Offset:x4}: {Code.Name} {Operand}";
  }
}
