// Stand-in for the vendor platform's RdId: the 64-bit id that addresses an entity of the protocol
// on both sides. Ids of statically known entities are mixed from their parent's id and their
// name, so both sides compute the same ones.
using System;
using JetBrains.Serialization;

namespace JetBrains.Rd
{
  public readonly struct RdId : IEquatable<RdId>
  {
    public static readonly RdId Nil = new RdId(0);
    public static readonly RdId Root = new RdId(-1);

    public RdId(long value) { Value = value; }

    public long Value { get; }
    public bool IsNil => Value == 0;

    public RdId Mix(string tail)
    {
      unchecked
      {
        var hash = Value;
        foreach (var c in tail) hash = hash * 31 + c;
        return new RdId(hash == 0 ? 1 : hash);
      }
    }

    public RdId Mix(int tail) => Mix((long)tail);

    public RdId Mix(long tail)
    {
      unchecked
      {
        var hash = (Value * 31 + tail) * 0x5DEECE66DL + 11;
        return new RdId(hash == 0 ? 1 : hash);
      }
    }

    public static RdId Read(UnsafeReader reader) => new RdId(reader.ReadLong());
    public void Write(UnsafeWriter writer) => writer.Write(Value);

    public bool Equals(RdId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is RdId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    public static bool operator ==(RdId a, RdId b) => a.Value == b.Value;
    public static bool operator !=(RdId a, RdId b) => a.Value != b.Value;
    public override string ToString() => Value.ToString();
  }
}
