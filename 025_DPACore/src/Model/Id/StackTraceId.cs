/*
 * Keeps stack trace ids apart from other ids at compile time while behaving like their long:
 * operators, CompareTo and the marshaller all pass Value through unchanged.
 */
using System;
using JetBrains.Serialization;

namespace DPA.Core.Model.Id
{
  /// <summary>
  /// Identifier of a stored entity, handed out in increasing order by the storage's id generator;
  /// 0 is the empty one.
  /// </summary>
  public readonly struct StackTraceId : IId, IEquatable<StackTraceId>, IComparable<StackTraceId>
  {
    /// <summary>
    /// Value 0, the same as default(StackTraceId); IsEmpty holds for it and for any id made from 0.
    /// </summary>
    public static readonly StackTraceId Empty = default;

    public static readonly IUnsafeMarshaller<StackTraceId> UnsafeMarshaller = new Marshaller();

    public StackTraceId(long value) => Value = value;

    public long Value { get; }

    public bool IsEmpty => Value == 0;

    public bool Equals(StackTraceId other) => Value == other.Value;
    public override bool Equals(object obj) => obj is StackTraceId other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
    /// <summary>
    /// Delegates to long.CompareTo, so sorting stack trace ids gives ascending Value, e.g. 3 before
    /// 7 before 12.
    /// </summary>
    public int CompareTo(StackTraceId other) => Value.CompareTo(other.Value);
    public override string ToString() => Value.ToString();

    public static bool operator ==(StackTraceId left, StackTraceId right) => left.Value == right.Value;
    public static bool operator !=(StackTraceId left, StackTraceId right) => left.Value != right.Value;
    public static bool operator <(StackTraceId left, StackTraceId right) => left.Value < right.Value;
    public static bool operator >(StackTraceId left, StackTraceId right) => left.Value > right.Value;
    public static bool operator <=(StackTraceId left, StackTraceId right) => left.Value <= right.Value;
    public static bool operator >=(StackTraceId left, StackTraceId right) => left.Value >= right.Value;

    private sealed class Marshaller : IUnsafeMarshaller<StackTraceId>
    {
      /// <summary>
      /// Marshal and Unmarshal form a pair: one long out, one long in, with nothing else between
      /// them.
      /// </summary>
      public void Marshal(UnsafeWriter writer, StackTraceId value) => writer.Write(value.Value);
      public StackTraceId Unmarshal(UnsafeReader reader) => new StackTraceId(reader.ReadLong());
    }
  }
}
