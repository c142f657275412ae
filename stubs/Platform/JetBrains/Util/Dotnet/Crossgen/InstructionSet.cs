// Stand-in for the vendor platform's InstructionSet: the processor's instruction set that code
// compiled ahead of time may use.

namespace JetBrains.Util.Dotnet.Crossgen
{
  public enum InstructionSet
  {
    Default,
    Avx2
  }
}
