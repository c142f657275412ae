// Stand-in for the vendor platform's FunctionUID: the id of a profiled function, a 64-bit value.
namespace JetBrains.Common.Util.Metadata
{
  public readonly struct FunctionUID
  {
    private FunctionUID(ulong value) { Value = value; }
    public ulong Value { get; }
    public static FunctionUID Create(ulong value) => new FunctionUID(value);
    /// <summary>The function's index among its kind's, the value's low 32 bits.</summary>
    public uint Index => (uint)Value;
    public override string ToString() => Value.ToString();
  }
}
