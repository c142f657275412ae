/*
 * A string's id as a typed long: equality, order and serialization work on Value, and the nested
 * marshaller stores it as a bare long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct StringId : IId, IEquatable<StringId>, IComparable<StringId>
  {
    /// <summary>
    /// The all-default id with Value 0. Test for it with IsEmpty, not a null check, since the
    /// struct is never null.
    /// </summary>
    public static readonly StringId Empty = default;

    public static readonly IUnsafeMarshaller<StringId> UnsafeMarshaller = new Marshaller();

    public StringId(long value) => Value = value;

    public long Value { get; }

    /// <summary>
    /// Only 0 counts as empty; this struct gives negative values no special treatment.
    /// </summary>
    public bool IsEmpty => Value == 0;

    public bool Equals(StringId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is StringId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    public int CompareTo(StringId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(StringId left, StringId right) => left.Value == right.Value;
    public static bool operator !=(StringId left, StringId right) => left.Value != right.Value;
    public static bool operator <(StringId left, StringId right) => left.Value < right.Value;
    public static bool operator >(StringId left, StringId right) => left.Value > right.Value;
    public static bool operator <=(StringId left, StringId right) => left.Value <= right.Value;
    public static bool operator >=(StringId left, StringId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<StringId>
    {
      public void Marshal(UnsafeWriter writer, StringId value) => writer.Write(value.Value);
      /// <summary>
      /// Rebuilds the id from one long read at the reader's position, the counterpart of Marshal
      /// above.
      /// </summary>
      public StringId Unmarshal(UnsafeReader reader) => new StringId(reader.ReadLong());
    }
  }
}
