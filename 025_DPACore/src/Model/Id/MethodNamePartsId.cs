/*
 * Wraps a long as an id for method name parts, with a type of its own so it is never confused with
 * other ids carrying the same kind of number. Equality, ordering, hashing and text are taken from
 * that long, and the marshaller persists it as a single long value.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct MethodNamePartsId : IId, IEquatable<MethodNamePartsId>, IComparable<MethodNamePartsId>
  {
    /// <summary>
    /// Equals default(MethodNamePartsId), whose Value is 0, so IsEmpty is true for it.
    /// </summary>
    public static readonly MethodNamePartsId Empty = default;

    /// <summary>
    /// A single shared instance serves every call, because the marshaller keeps no state.
    /// </summary>
    public static readonly IUnsafeMarshaller<MethodNamePartsId> UnsafeMarshaller = new Marshaller();

    public MethodNamePartsId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(MethodNamePartsId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is MethodNamePartsId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Compares the raw numbers, e.g. 3 before 10; a negative value, which the constructor accepts,
    /// comes before both.
    /// </summary>
    public int CompareTo(MethodNamePartsId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(MethodNamePartsId left, MethodNamePartsId right) => left.Value == right.Value;
    public static bool operator !=(MethodNamePartsId left, MethodNamePartsId right) => left.Value != right.Value;
    public static bool operator <(MethodNamePartsId left, MethodNamePartsId right) => left.Value < right.Value;
    public static bool operator >(MethodNamePartsId left, MethodNamePartsId right) => left.Value > right.Value;
    public static bool operator <=(MethodNamePartsId left, MethodNamePartsId right) => left.Value <= right.Value;
    public static bool operator >=(MethodNamePartsId left, MethodNamePartsId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<MethodNamePartsId>
    {
      public void Marshal(UnsafeWriter writer, MethodNamePartsId value) => writer.Write(value.Value);
      /// <summary>
      /// Reads the long Marshal wrote, so a round trip keeps the id equal and a stored 0 comes back
      /// as Empty.
      /// </summary>
      public MethodNamePartsId Unmarshal(UnsafeReader reader) => new MethodNamePartsId(reader.ReadLong());
    }
  }
}
