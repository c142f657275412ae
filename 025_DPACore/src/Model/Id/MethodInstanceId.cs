/*
 * Wraps a long as a method-instance id of its own type, so it cannot stand in for a method id or
 * any other id despite holding the same kind of number. Comparisons, hash and text all come from
 * the wrapped long, and the nested marshaller stores only that long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct MethodInstanceId : IId, IEquatable<MethodInstanceId>, IComparable<MethodInstanceId>
  {
    /// <summary>
    /// The default struct, with Value 0; IsEmpty is true for it and for an id built from 0.
    /// </summary>
    public static readonly MethodInstanceId Empty = default;

    public static readonly IUnsafeMarshaller<MethodInstanceId> UnsafeMarshaller = new Marshaller();

    /// <summary>
    /// Any long is accepted: a negative value is not empty and sorts before every positive one.
    /// </summary>
    public MethodInstanceId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(MethodInstanceId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is MethodInstanceId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Orders by the raw number, so an id of 3 comes before one of 10.
    /// </summary>
    public int CompareTo(MethodInstanceId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(MethodInstanceId left, MethodInstanceId right) => left.Value == right.Value;
    public static bool operator !=(MethodInstanceId left, MethodInstanceId right) => left.Value != right.Value;
    public static bool operator <(MethodInstanceId left, MethodInstanceId right) => left.Value < right.Value;
    public static bool operator >(MethodInstanceId left, MethodInstanceId right) => left.Value > right.Value;
    public static bool operator <=(MethodInstanceId left, MethodInstanceId right) => left.Value <= right.Value;
    public static bool operator >=(MethodInstanceId left, MethodInstanceId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<MethodInstanceId>
    {
      public void Marshal(UnsafeWriter writer, MethodInstanceId value) => writer.Write(value.Value);
      /// <summary>
      /// The inverse of Marshal, so writing an id and reading it back gives an equal one.
      /// </summary>
      public MethodInstanceId Unmarshal(UnsafeReader reader) => new MethodInstanceId(reader.ReadLong());
    }
  }
}
