// Stand-in for the vendor platform's metadata access layer: a metadata token (table in the high byte,
// row in the rest).
using System;

namespace JetBrains.Metadata.Access
{
  public readonly struct MetadataToken : IEquatable<MetadataToken>
  {
    public MetadataToken(uint value) => Value = value;

    public uint Value { get; }

    public uint Rid => Value & 0x00FFFFFF;

    public bool IsNil => Rid == 0;

    /// <summary>Whether the token is of a type definition (table 0x02) or a method definition (table 0x06).</summary>
    public bool IsTypeDef => Value >> 24 == 0x02;
    public bool IsMethodDef => Value >> 24 == 0x06;

    public static explicit operator MetadataToken(int value) => new((uint)value);
    public static implicit operator MetadataToken(uint value) => new(value);

    public bool Equals(MetadataToken other) => Value == other.Value;
    public override bool Equals(object obj) => obj is MetadataToken other && Equals(other);
    public override int GetHashCode() => (int)Value;
    public static bool operator ==(MetadataToken left, MetadataToken right) => left.Value == right.Value;
    public static bool operator !=(MetadataToken left, MetadataToken right) => left.Value != right.Value;
    public override string ToString() => "0x" + Value.ToString("X8");
  }
}
