/*
 * Wraps a long so session ids cannot be mixed up with other kinds of id. Equality, hashing,
 * ordering and text all defer to that long, and a nested marshaller writes it as one raw long.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct SessionId : IId, IEquatable<SessionId>, IComparable<SessionId>
  {
    /// <summary>
    /// default sets Value to 0, so Empty.IsEmpty is true and new SessionId(0) == Empty.
    /// </summary>
    public static readonly SessionId Empty = default;

    public static readonly IUnsafeMarshaller<SessionId> UnsafeMarshaller = new Marshaller();

    public SessionId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(SessionId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is SessionId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Ordering is plain long order: Empty (0) sorts before every positive id, and a negative value
    /// would sort before Empty.
    /// </summary>
    public int CompareTo(SessionId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(SessionId left, SessionId right) => left.Value == right.Value;
    public static bool operator !=(SessionId left, SessionId right) => left.Value != right.Value;
    public static bool operator <(SessionId left, SessionId right) => left.Value < right.Value;
    public static bool operator >(SessionId left, SessionId right) => left.Value > right.Value;
    public static bool operator <=(SessionId left, SessionId right) => left.Value <= right.Value;
    public static bool operator >=(SessionId left, SessionId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<SessionId>
    {
      public void Marshal(UnsafeWriter writer, SessionId value) => writer.Write(value.Value);
      /// <summary>
      /// Reads back exactly the one long that Marshal writes, so the two must stay in step for
      /// stored data to round-trip.
      /// </summary>
      public SessionId Unmarshal(UnsafeReader reader) => new SessionId(reader.ReadLong());
    }
  }
}
