/*
 * Wraps a long as a method id of its own type, so the compiler rejects it where another kind of id
 * is expected. Equality, ordering, hashing and text are all those of the wrapped long, and the
 * marshaller writes nothing but that long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct MethodId : IId, IEquatable<MethodId>, IComparable<MethodId>
  {
    /// <summary>
    /// Value 0, as for default(MethodId) or new MethodId(0); IsEmpty is true for all of them.
    /// </summary>
    public static readonly MethodId Empty = default;

    public static readonly IUnsafeMarshaller<MethodId> UnsafeMarshaller = new Marshaller();

    public MethodId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(MethodId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is MethodId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Compares the raw numbers, so a sort puts MethodId(3) before MethodId(10), which follows the
    /// order in which ids were handed out.
    /// </summary>
    public int CompareTo(MethodId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(MethodId left, MethodId right) => left.Value == right.Value;
    public static bool operator !=(MethodId left, MethodId right) => left.Value != right.Value;
    public static bool operator <(MethodId left, MethodId right) => left.Value < right.Value;
    public static bool operator >(MethodId left, MethodId right) => left.Value > right.Value;
    public static bool operator <=(MethodId left, MethodId right) => left.Value <= right.Value;
    public static bool operator >=(MethodId left, MethodId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<MethodId>
    {
      public void Marshal(UnsafeWriter writer, MethodId value) => writer.Write(value.Value);
      /// <summary>
      /// Reads back the single long Marshal wrote, so the restored id equals the original.
      /// </summary>
      public MethodId Unmarshal(UnsafeReader reader) => new MethodId(reader.ReadLong());
    }
  }
}
