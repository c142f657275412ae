// Stand-in for the vendor platform's metadata access layer: a metadata token, as a method's
// token in its module.
using System;

namespace JetBrains.Metadata.Access
{
  public readonly struct MetadataToken : IEquatable<MetadataToken>
  {
    public MetadataToken(uint value) => Value = value;

    public uint Value { get; }

    public bool Equals(MetadataToken other) => Value == other.Value;
    public override bool Equals(object obj) => obj is MetadataToken other && Equals(other);
    public override int GetHashCode() => (int)Value;
    public override string ToString() => Value.ToString("X8");
  }
}
