// Stand-in for the vendor platform's GuidIndex: an index of indexed settings that is a GUID.
using System;

namespace JetBrains.Application.Settings
{
  public readonly struct GuidIndex : IEquatable<GuidIndex>
  {
    public GuidIndex(Guid guid) { Guid = guid; }

    public Guid Guid { get; }

    public static GuidIndex NewGuid() => new GuidIndex(Guid.NewGuid());

    public bool Equals(GuidIndex other) => Guid == other.Guid;
    public override bool Equals(object obj) => obj is GuidIndex other && Equals(other);
    public override int GetHashCode() => Guid.GetHashCode();
    public override string ToString() => Guid.ToString();
  }
}
