// Stand-in for the vendor platform's IL reader: the operand of an instruction as the method it calls.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Metadata.IL
{
  public static class InstructionEx
  {
    /// <summary>The instruction's operand when it was read as a method; null for another operand (a raw token, for one).</summary>
    public static MethodSpecification TryGetMethodSpecificationOperand(this Instruction instruction) => instruction.Operand as MethodSpecification;
  }
}
