// Stand-in for the vendor platform's FunctionUIDm: the id of a profiled function as the engine's
// call trees store it; its 64-bit value is the function's FunctionUID.
namespace JetBrains.Common.Util.Metadata
{
  public readonly struct FunctionUIDm
  {
    private readonly ulong myValue;
    public FunctionUIDm(ulong value) { myValue = value; }
    public ulong AsUlong() => myValue;
  }
}
