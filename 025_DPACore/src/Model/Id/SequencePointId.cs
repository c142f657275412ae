/*
 * Wraps a long as a sequence-point id of its own type, so it cannot be handed where a method or
 * module id is expected, though all of them hold a long. Comparisons, hash and text all come from
 * that long, and the nested marshaller writes it as a single long and reads it back unchanged.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct SequencePointId : IId, IEquatable<SequencePointId>, IComparable<SequencePointId>
  {
    /// <summary>
    /// Equal to default(SequencePointId), with Value 0, so IsEmpty is true.
    /// </summary>
    public static readonly SequencePointId Empty = default;

    public static readonly IUnsafeMarshaller<SequencePointId> UnsafeMarshaller = new Marshaller();

    public SequencePointId(long value) => Value = value;

    public long Value { get; }

    /// <summary>
    /// True only for 0; every other value, including a negative one, counts as a real id.
    /// </summary>
    public bool IsEmpty => Value == 0;

    public bool Equals(SequencePointId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is SequencePointId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Orders by the raw number, so an id of 3 sorts before one of 10.
    /// </summary>
    public int CompareTo(SequencePointId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(SequencePointId left, SequencePointId right) => left.Value == right.Value;
    public static bool operator !=(SequencePointId left, SequencePointId right) => left.Value != right.Value;
    public static bool operator <(SequencePointId left, SequencePointId right) => left.Value < right.Value;
    public static bool operator >(SequencePointId left, SequencePointId right) => left.Value > right.Value;
    public static bool operator <=(SequencePointId left, SequencePointId right) => left.Value <= right.Value;
    public static bool operator >=(SequencePointId left, SequencePointId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<SequencePointId>
    {
      public void Marshal(UnsafeWriter writer, SequencePointId value) => writer.Write(value.Value);
      /// <summary>
      /// The inverse of Marshal, so a stored 0 comes back as Empty.
      /// </summary>
      public SequencePointId Unmarshal(UnsafeReader reader) => new SequencePointId(reader.ReadLong());
    }
  }
}
