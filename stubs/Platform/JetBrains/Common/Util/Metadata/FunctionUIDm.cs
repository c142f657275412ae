// Stand-in for the vendor platform's FunctionUIDm: the id of a profiled function as the engine's
// call trees store it; its 64-bit value is the function's FunctionUID. AllCalls is the synthetic
// root above every thread's calls. The top byte of the value is the function's type.
using System;

namespace JetBrains.Common.Util.Metadata
{
  public readonly struct FunctionUIDm : IEquatable<FunctionUIDm>
  {
    public static readonly FunctionUIDm AllCalls = new FunctionUIDm(ulong.MaxValue);

    private readonly ulong myValue;
    public FunctionUIDm(ulong value) { myValue = value; }

    public static FunctionUIDm Create(ulong value) => new FunctionUIDm(value);
    public ulong AsUlong() => myValue;
    public FunctionType Type => (FunctionType)(myValue >> 56);
    public bool IsThreadRoot => Type == FunctionType.ThreadRoot;

    public bool Equals(FunctionUIDm other) => myValue == other.myValue;
    public override bool Equals(object obj) => obj is FunctionUIDm other && Equals(other);
    public override int GetHashCode() => myValue.GetHashCode();
    public static bool operator ==(FunctionUIDm a, FunctionUIDm b) => a.Equals(b);
    public static bool operator !=(FunctionUIDm a, FunctionUIDm b) => !a.Equals(b);
  }
}
