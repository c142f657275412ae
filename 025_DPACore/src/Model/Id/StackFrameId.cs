/*
 * A typed long for stack frames: comparing, hashing, printing and serializing all go through Value
 * alone, so two ids are equal exactly when their longs are.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct StackFrameId : IId, IEquatable<StackFrameId>, IComparable<StackFrameId>
  {
    /// <summary>
    /// The zero-valued default; any frame id built from 0 equals it and reports IsEmpty.
    /// </summary>
    public static readonly StackFrameId Empty = default;

    public static readonly IUnsafeMarshaller<StackFrameId> UnsafeMarshaller = new Marshaller();

    public StackFrameId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(StackFrameId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is StackFrameId other && Equals(other);
    /// <summary>
    /// Hashes the same long that Equals compares, so equal ids always land in the same bucket of a
    /// hash table.
    /// </summary>
    public override int GetHashCode() => Value.GetHashCode();
    public int CompareTo(StackFrameId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(StackFrameId left, StackFrameId right) => left.Value == right.Value;
    public static bool operator !=(StackFrameId left, StackFrameId right) => left.Value != right.Value;
    public static bool operator <(StackFrameId left, StackFrameId right) => left.Value < right.Value;
    public static bool operator >(StackFrameId left, StackFrameId right) => left.Value > right.Value;
    public static bool operator <=(StackFrameId left, StackFrameId right) => left.Value <= right.Value;
    public static bool operator >=(StackFrameId left, StackFrameId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<StackFrameId>
    {
      /// <summary>
      /// Writes only Value, with no tag for the id kind, so the reader must already expect a
      /// StackFrameId at this point in the stream.
      /// </summary>
      public void Marshal(UnsafeWriter writer, StackFrameId value) => writer.Write(value.Value);
      public StackFrameId Unmarshal(UnsafeReader reader) => new StackFrameId(reader.ReadLong());
    }
  }
}
