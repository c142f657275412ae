/*
 * Wraps a long as an occurrence id of its own type, so the compiler keeps it apart from the other
 * id types holding the same kind of number. Equality, hashing, ordering and text all rest on the
 * wrapped long, and the nested marshaller stores just that long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct OccurrenceId : IId, IEquatable<OccurrenceId>, IComparable<OccurrenceId>
  {
    /// <summary>
    /// The default struct, whose Value is 0, so IsEmpty is true for it and for new OccurrenceId(0).
    /// </summary>
    public static readonly OccurrenceId Empty = default;

    /// <summary>
    /// One shared marshaller instance is enough, since it holds no state of its own.
    /// </summary>
    public static readonly IUnsafeMarshaller<OccurrenceId> UnsafeMarshaller = new Marshaller();

    public OccurrenceId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(OccurrenceId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is OccurrenceId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Compares the raw values, e.g. 3 before 10, and a negative value before both.
    /// </summary>
    public int CompareTo(OccurrenceId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(OccurrenceId left, OccurrenceId right) => left.Value == right.Value;
    public static bool operator !=(OccurrenceId left, OccurrenceId right) => left.Value != right.Value;
    public static bool operator <(OccurrenceId left, OccurrenceId right) => left.Value < right.Value;
    public static bool operator >(OccurrenceId left, OccurrenceId right) => left.Value > right.Value;
    public static bool operator <=(OccurrenceId left, OccurrenceId right) => left.Value <= right.Value;
    public static bool operator >=(OccurrenceId left, OccurrenceId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<OccurrenceId>
    {
      public void Marshal(UnsafeWriter writer, OccurrenceId value) => writer.Write(value.Value);
      /// <summary>
      /// Reads the long Marshal wrote, giving an equal id back.
      /// </summary>
      public OccurrenceId Unmarshal(UnsafeReader reader) => new OccurrenceId(reader.ReadLong());
    }
  }
}
