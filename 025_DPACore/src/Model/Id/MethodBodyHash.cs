using System;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// The hash of a method's IL body, in 8 bytes: tells two builds of one method apart.
  /// </summary>
  public readonly struct MethodBodyHash : IEquatable<MethodBodyHash>
  {
    public readonly long Value;

    public MethodBodyHash(long value) => Value = value;

    public bool Equals(MethodBodyHash other) => Value == other.Value;
    public override bool Equals(object obj) => obj is MethodBodyHash other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    public override string ToString() => Value.ToString("X16");
  }
}
